/*
 * Unit tests for the library helpers: inclusive ranges, sorting by a named property, an
 * invariant-culture string list, URL and time-span formatting, attribute lookup through the type
 * hierarchy, a filter pipeline, and the version-to-value mapper that reloads its file. Each test
 * builds its own inputs and checks the results directly. The only shared state is the mapper's
 * static MappingFile, which the last test points at a temporary file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Jalterex;
using Jalterex.Collections;
using Jalterex.FilterChain;
using Jalterex.Utils;
using Jalterex.VersionMapping;
using Xunit;

namespace Tests.Library
{
    public class UtilityTests
    {
        [Fact]
        public void RangeIntersectsJoinsAndComplementsInclusiveRanges()
        {
            // Both ends of a Range are inclusive, so 5 is inside [1, 5].
            Range<int> range = new Range<int>(1, 5);
            Assert.True(range.Contains(5));
            // [1, 5] and [3, 8] overlap on 3 to 5, so the intersection is [3, 5].
            Assert.Equal("[3, 5]", range.Intersect(new Range<int>(3, 8)).ToString());
            // Ranges that share no point intersect to null, not to an empty range.
            Assert.Null(range.Intersect(new Range<int>(6, 8)));
            // [1, 5] and [5, 8] touch at 5, so they join into [1, 8].
            Assert.Equal("[1, 8]", range.Union(new Range<int>(5, 8)).ToString());
            // [1, 5] and [6, 8] share no point, and joining them gives null even though 5 and 6
            // are neighbouring integers.
            Assert.Null(range.Union(new Range<int>(6, 8)));
            Assert.Null(range.Complement(new Range<int>(4, 9)));
            // Taking [3, 5] out of [1, 10] is expected to give the lower part, written [1, 3],
            // with the shared endpoint 3 kept.
            Assert.Equal("[1, 3]", new Range<int>(1, 10).Complement(new Range<int>(3, 5)).ToString());
            // Ranges are compared by value, and with the second type argument they also hash by
            // value, so an equal instance is found in a HashSet.
            Assert.Equal(new Range<int>(1, 5), new Range<int>(1, 5));
            Assert.Contains(new Range<int, string>(1, 5), new HashSet<Range<int, string>> { new Range<int, string>(1, 5) });
        }

        private class Item
        {
            public int Size { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void PropertyComparerSortsByTheNamedPropertyInEitherDirection()
        {
            PropertyDescriptor size = TypeDescriptor.GetProperties(typeof(Item))["Size"];
            List<Item> items = new List<Item> { new Item { Size = 2 }, new Item { Size = 9 }, new Item { Size = 5 } };
            // Sorting descending by Size turns 2, 9, 5 into 9, 5, 2.
            items.Sort(new PropertyComparer<Item>(size, ListSortDirection.Descending));
            Assert.Equal(new[] { 9, 5, 2 }, items.ConvertAll(i => i.Size));
            // After the sort, index 1 holds the item of size 5; only this item gets a name.
            items[1].Name = "b";
            items.Sort(new PropertyComparer<Item>(TypeDescriptor.GetProperties(typeof(Item))["Name"], ListSortDirection.Ascending));
            // Sorting ascending by Name puts the two null names first and "b" last.
            Assert.Equal(new string[] { null, null, "b" }, items.ConvertAll(i => i.Name));
        }

        [Fact]
        public void StringCollectionComparesInTheInvariantCulture()
        {
            // Passing true makes lookups ignore case, so "BETA" is found at index 1.
            StringCollectionInvariantCulture ignoringCase = new StringCollectionInvariantCulture(true);
            ignoringCase.AddRange(new[] { "Alpha", "Beta" });
            Assert.Equal(1, ignoringCase.IndexOf("BETA"));
            Assert.True(ignoringCase.Contains("alpha"));
            // The default constructor compares with case, so "alpha" does not match "Alpha".
            Assert.False(new StringCollectionInvariantCulture { "Alpha" }.Contains("alpha"));
            // Remove also ignores case here, so "ALPHA" removes "Alpha" and only "Beta" is left.
            ignoringCase.Remove("ALPHA");
            Assert.Equal(new[] { "Beta" }, ignoringCase.Cast<string>());
        }

        [Fact]
        public void StringUtilsTakeUrlsApartAndRebuildThem()
        {
            Assert.Equal("host", StringUtils.ParseServerFromUrl("http://host:81/app"));
            Assert.Equal(81, StringUtils.ParsePortFromUrl("http://host:81/app"));
            Assert.Equal("http://host:81", StringUtils.ParseBaseUrl("http://host:81/app"));
            Assert.Equal("https://host:443/svc", StringUtils.BuildFullUrl("host", "https", 443, "svc"));
            Assert.Equal("http://host:90/app", StringUtils.ReplacePortInUrl("http://host:81/app", 90));
            // A span of 1 day, 2 hours and 3 minutes is written as days.hours:minutes, giving
            // "1.2:03".
            Assert.Equal("1.2:03", StringUtils.StringFromTimeSpan(new TimeSpan(1, 2, 3, 0)));
            Assert.Equal("a_b", StringUtils.ReplaceInvalidFileNameChars("a/b", '_'));
            // A replacement that is itself not allowed in a file name is rejected.
            Assert.Throws<ArgumentException>(() => StringUtils.ReplaceInvalidFileNameChars("a", '/'));
        }

        [Version(2, 0)]
        private interface IMarked { }

        [Version(1, 0)]
        private class Marked : IMarked { }

        private class Derived : Marked { }

        [Fact]
        public void AttributeUtilsCollectsAttributesFromBaseTypesAndInterfaces()
        {
            // With inheritance, Derived is expected to yield three VersionAttributes, taken from
            // Marked and from the interface IMarked.
            Assert.Equal(3, AttributeUtils.GetCustomAttributes<VersionAttribute>(typeof(Derived), true).Length);
            // Without inheritance nothing is found, because Derived declares no attribute of its
            // own.
            Assert.Empty(AttributeUtils.GetCustomAttributes<VersionAttribute>(typeof(Derived), false));
        }

        /// <summary>
        /// Filter that appends a fixed suffix, so the output shows the order in which filters ran.
        /// </summary>
        private class Add : FilterBase<string>
        {
            private readonly string _suffix;
            public Add(string suffix) { _suffix = suffix; }
            public override string Execute(string input) { return input + _suffix; }
        }

        /// <summary>
        /// Implements only IFilter, not FilterBase; the pipeline is expected to refuse it.
        /// </summary>
        private class Plain : IFilter<string>
        {
            public string Execute(string input) { return input; }
        }

        [Fact]
        public void FilterPipelineRunsFiltersInRegistrationOrder()
        {
            FilterPipeline<string> pipeline = new FilterPipeline<string>();
            // An empty pipeline returns its input unchanged.
            Assert.Equal("x", pipeline.Execute("x"));
            // Register returns the pipeline, so calls chain; the filters run in order, giving "x"
            // + "1" + "2".
            pipeline.Register(new Add("1")).Register(new Add("2"));
            Assert.Equal("x12", pipeline.Execute("x"));
            Assert.Throws<ArgumentException>(() => pipeline.Register(new Plain()));
            Assert.Throws<ArgumentNullException>(() => pipeline.Execute(null));
            Add again = new Add("3");
            pipeline.Register(again);
            // The same filter instance cannot be registered twice, whether in the same pipeline or
            // in a new one.
            Assert.Throws<ArgumentException>(() => pipeline.Register(again));
            Assert.Throws<ArgumentException>(() => new FilterPipeline<string>().Register(again));
            // The refused registrations left the pipeline as it was, with the three filters in
            // order.
            Assert.Equal("x123", pipeline.Execute("x"));
        }

        [Fact]
        public void VersionMapperFallsBackThroughVersionMasksAndReloadsAChangedFile()
        {
            // A unique temporary file, so parallel or repeated runs do not read each other's
            // mappings.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // The {0} placeholder is filled with "old" and later with "new" to check that the
            // mapper reloads the file. The ungrouped entry uses the mask 1.2.*, and group "g" has
            // an exact entry for 1.2.3.
            const string mapping = "<VersionMapping xmlns=\"http://www.jalterex.com/VersionToUrl.xsd\"><Mappings>"
                + "<Mapping Version=\"1.2.*\" Value=\"{0}\"/></Mappings><Mappings Group=\"g\"><Mapping Version=\"1.2.3\" Value=\"grouped\"/></Mappings></VersionMapping>";
            File.WriteAllText(file, string.Format(mapping, "old"));
            VersionMapper.MappingFile = file;
            Assert.Equal("old", VersionMapper.Map("1.2.3"));
            // Group names are matched without regard to case, so "G" finds group "g".
            Assert.Equal("grouped", VersionMapper.Map("1.2.3", "G"));
            // Group "g" has no entry for 1.2.4, so the lookup falls back to the ungrouped mask
            // 1.2.*.
            Assert.Equal("old", VersionMapper.Map("1.2.4", "g"));
            // A version that no mask matches maps to null.
            Assert.Null(VersionMapper.Map("2.0"));
            File.WriteAllText(file, string.Format(mapping, "new"));
            // The file is reloaded asynchronously, so the test polls up to 100 times with 100 ms
            // pauses, about 10 seconds, before the final assert.
            for (int i = 0; i < 100 && VersionMapper.Map("1.2.3") != "new"; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("new", VersionMapper.Map("1.2.3"));
        }
    }
}
