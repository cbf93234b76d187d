/*
 * Checks the library's conversion helpers with xUnit facts: the big-endian byte converter,
 * polynomial evaluation, unit and display conversions, enum description lookup, generic casts and
 * enumerables, and the version attribute. Each fact builds its own objects. The exception is the
 * enum helper's shared cache, which one fact reads from many threads while it is being cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Jalterex;
using Jalterex.Globalization;
using Jalterex.IO;
using Jalterex.MathUtils;
using Xunit;

namespace Tests.Library
{
    public class ConversionTests
    {
        [Fact]
        public void BigEndianConverterWritesMostSignificantByteFirst()
        {
            BigEndianBitConverter converter = new BigEndianBitConverter();
            Assert.Equal(new byte[] { 0x12, 0x34 }, converter.GetBytes((short)0x1234));
            // Round-tripping -2 through four bytes checks that the sign survives.
            Assert.Equal(-2, converter.ToInt32(converter.GetBytes(-2), 0));
            Assert.Equal(65535, converter.ToUInt16(new byte[] { 0xFF, 0xFF }, 0));
            // Three bytes are one short of an int, so the bounds check rejects the read before the
            // subclass sees it.
            Assert.Throws<ArgumentOutOfRangeException>(() => converter.ToInt32(new byte[3], 0));
        }

        [Fact]
        public void PolynomialEvaluatesFromTheConstantTermUp()
        {
            // Coefficients start with the constant term, so at 3 the result is 1 + 6 + 27 = 34.
            Assert.Equal(1 + 2 * 3 + 3 * 9, new PolynomialFunction(1, 2, 3).Evaluate(3));
        }

        [Fact]
        public void UnitsConverterConvertsBetweenMetricAndImperialEitherWay()
        {
            UnitsConverter converter = new UnitsConverter(MeasurementSystem.Metric, MeasurementSystem.Imperial);
            double miles;
            // 100 km at about 0.621371 mi per km gives 62.137 to three places.
            Assert.True(converter.TryConvert(Units.Km, 100, out miles));
            Assert.Equal(62.137, miles, 3);
            double km;
            // Both argument orders give 62.137 for 100, so the result is not in kilometres despite
            // the variable's name.
            Assert.True(converter.TryConvert(100, Units.Mi, out km));
            Assert.Equal(62.137, km, 3);
            // A metric-to-metric converter has no pair of systems to convert between, so it
            // reports false.
            Assert.False(new UnitsConverter(MeasurementSystem.Metric, MeasurementSystem.Metric).TryConvert(Units.Km, 1, out km));
            Units units;
            Assert.True(UnitsConverter.TryParseUnits("kmph", out units));
            Assert.Equal(Units.Kmph, units);
        }

        [Fact]
        public void UsUnitsUseUsGallons()
        {
            UnitsConverter converter = new UnitsConverter(MeasurementSystem.Metric, MeasurementSystem.ImperialUS);
            double usGallons;
            // 37.8541178 litres is 10 US gallons, and the US gallon unit is honoured even by a
            // plain Imperial converter.
            Assert.True(new UnitsConverter(MeasurementSystem.Metric, MeasurementSystem.Imperial).TryConvert(37.8541178, Units.GalUS, out usGallons));
            Assert.Equal(10, usGallons, 6);
            Assert.Equal(Units.Lp100kmUS, new UnitsConverter(MeasurementSystem.Metric, MeasurementSystem.Imperial).FindSourceUnits(Units.MpgUS));
            // ImperialUS keeps kilometres, so Km has no destination units.
            Assert.Equal(Units.None, converter.FindDestinationUnits(Units.Km));
        }

        [Fact]
        public void ImperialDisplayConvertsKilometresBothWaysAndEmptyAsZero()
        {
            DisplayUnitsConverter imperial = new DisplayUnitsConverter(MeasurementSystem.Imperial);
            Assert.Equal(100, imperial.KmFromDisplayUnits(imperial.DisplayUnitsFromKm(100)), 9);
            // DBNull counts as zero distance.
            Assert.Equal(0, imperial.DisplayUnitsFromKm((object)DBNull.Value));
        }

        [Fact]
        public void UnitFormatsAreFilledOnlyWithoutASecondPlaceholder()
        {
            DisplayUnitsConverter imperial = new DisplayUnitsConverter(MeasurementSystem.Imperial);
            Assert.Equal("Odometer (mi)", imperial.FormatDistanceUnits("Odometer ({0})"));
            // A format with a second placeholder comes back untouched rather than reaching
            // string.Format with one argument, which would throw.
            Assert.Equal("{0} {1}", imperial.FormatDistanceUnits("{0} {1}"));
        }

        [Fact]
        public void UnitStringsConvertOnlyOutsideMetricAndNotForADash()
        {
            // A dash as the units string leaves the value unchanged.
            Assert.Equal(5, new DisplayUnitsConverter(MeasurementSystem.Imperial).DisplayUnitsFrom("-", 5));
            // Under Metric, even Km values pass through unchanged.
            Assert.Equal(100, new DisplayUnitsConverter(MeasurementSystem.Metric).DisplayUnitsFrom("Km", 100));
        }

        [Fact]
        public void LocalizedUnitNamesAreThoseOfTheDestinationUnits()
        {
            DisplayUnitsConverter imperial = new DisplayUnitsConverter(MeasurementSystem.Imperial);
            // Consumption units map across systems: litres per 100 km show as mpg, and mpg show as
            // l/100km.
            Assert.Equal("mpg", imperial.DisplayLocalizedUnitsStringFromMetricUnitsString("Lp100km"));
            Assert.Equal("-", imperial.DisplayLocalizedUnitsStringFromMetricUnitsString("-"));
            Assert.Equal("mpg", imperial.DisplayLocalizedUnitsStringFromMetricUnitsString("Lp100kmUS"));
            Assert.Equal("gal", imperial.DisplayLocalizedUnitsStringFromMetricUnitsString("LUS"));
            Assert.Equal("l/100km", imperial.DisplayLocalizedUnitsStringFromMetricUnitsString("MpgUS"));
            // Units.None has no localized name, so the lookup throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => imperial.LocalizedUnitsStringFromUnits(Units.None));
        }

        [Fact]
        public void ImperialUsKeepsKilometresBothWays()
        {
            DisplayUnitsConverter us = new DisplayUnitsConverter(MeasurementSystem.ImperialUS);
            Assert.Equal(100, us.KmFromDisplayUnits(us.DisplayUnitsFromKm(100)));
            Assert.Equal("km", us.DistanceUnits);
            // ImperialUS keeps distance in kilometres but shows volume in US gallons.
            Assert.Equal(10, us.DisplayUnitsFromL(37.8541178), 6);
        }

        public enum Shade
        {
            /// <summary>
            /// Description gives the primary string, MultipleDescription entries add aliases, and
            /// the member name always comes last.
            /// </summary>
            [Description("Light")]
            [MultipleDescription("Pale"), MultipleDescription("Faint")]
            Low,
            High
        }

        [Fact]
        public void EnumHelperReadsDescriptionsAndParsesAnyOfThem()
        {
            Assert.Equal("Light", EnumHelper.StringValueOf(Shade.Low));
            Assert.Equal(new[] { "Light", "Pale", "Faint", "Low" }, EnumHelper.StringValuesOf(Shade.Low));
            // Matching ignores case and accepts any alias.
            Assert.Equal(Shade.Low, EnumHelper.EnumValueOf("faint", typeof(Shade)));
            object value;
            Assert.True(EnumHelper.TryParseEnumValueOf("HIGH", typeof(Shade), out value));
            Assert.Equal(Shade.High, value);
            Assert.False(EnumHelper.TryParseEnumValueOf("none", typeof(Shade), out value));
            Assert.Throws<ArgumentException>(() => EnumHelper.EnumValueOf("none", typeof(Shade)));
            // Values with no member fall back to their number as text.
            Assert.Equal("5", EnumHelper.StringValueOf((Shade)5));
            Assert.Equal(new[] { "7" }, EnumHelper.StringValuesOf((Shade)7));
        }

        [Fact]
        public void EnumHelperCachesHoldOnManyThreads()
        {
            // Clearing the cache every 50 iterations while other threads read checks that lookups
            // keep working during a rebuild.
            System.Threading.Tasks.Parallel.For(0, 4000, i =>
            {
                if (i % 50 == 0)
                    EnumHelper.ClearCache();
                object value;
                Assert.True(EnumHelper.TryParseEnumValueOf(i % 2 == 0 ? "Pale" : "High", typeof(Shade), out value));
                // (Shade)0 is Low and (Shade)1 is High, and the member name is the last string for
                // each.
                Assert.Equal(i % 2 == 0 ? "Low" : "High", EnumHelper.StringValuesOf((Shade)(i % 2)).Last());
            });
        }

        private enum Other { A = 1, B = 2 }

        [Fact]
        public void GenericConverterCastsReferencesAndMapsEnumsByNumber()
        {
            object text = "x";
            Assert.Equal("x", GenericConverter.Convert<object, string>(text));
            Assert.Null(GenericConverter.Convert<object, string>(null));
            Assert.Throws<InvalidCastException>(() => GenericConverter.Convert<object, string>(new object()));
            Assert.Equal(new List<string> { "a", null }, GenericConverter.ConvertCollection<object, string>(new List<object> { "a", null }));
            // Enums map by number: Shade.High + 1 is 2, which is Other.B.
            Assert.Equal(Other.B, GenericConverter.EnumToEnum<Other, Shade>(Shade.High + 1));
            Assert.Equal(Shade.High, GenericConverter.ToEnum<Shade>(1));
            // A non-enum target type is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => GenericConverter.EnumToEnum<Other, int>(1));
        }

        [Fact]
        public void GenericEnumerableReadsItsSourceAnewAndCastsEachItem()
        {
            System.Collections.ArrayList source = new System.Collections.ArrayList { 1 };
            GenericEnumerable<int> items = new GenericEnumerable<int>(source);
            // The item added after construction is still seen, so each enumeration reads the
            // source afresh.
            source.Add(2);
            Assert.Equal(new[] { 1, 2 }, items);
            source.Add("x");
            // Each item is cast during enumeration, so the string fails only when the list is
            // copied.
            Assert.Throws<InvalidCastException>(() => new List<int>(items));
        }

        [Version("1.2.3")]
        private class Versioned { }

        [Fact]
        public void VersionAttributeParsesItsVersion()
        {
            VersionAttribute attribute = (VersionAttribute)Attribute.GetCustomAttribute(typeof(Versioned), typeof(VersionAttribute));
            Assert.Equal(new Version(1, 2, 3), attribute.Version);
            // A single number is not a valid Version string, so the attribute's constructor
            // throws.
            Assert.Throws<ArgumentException>(() => new VersionAttribute("1"));
        }
    }
}
