/*
 * Tests for the geographic helpers: GeoJSON shapes built from GPS locations, feature collections,
 * the bounds of a set of locations, place fields and their format strings, the place-finder
 * factory, the shared coordinate list and the compact JSON writer. Each test builds its own
 * objects and checks the results directly, so the tests share no state of their own.
 */
using System.Collections.Generic;
using System.IO;
using Jalterex.GeoJSON;
using Jalterex.Gps;
using Jalterex.Json;
using Xunit;

namespace Tests.Library
{
    public class GeoTests
    {
        [Fact]
        public void GeoJsonShapesGiveLongitudeFirstCoordinates()
        {
            // The test expects every GeoJSON position to hold the two location values swapped,
            // longitude first, so the first position of the ring reads 25.2, 54.6.
            LinearRing ring = new LinearRing(new List<IGpsLocation> { new GpsLocation(54.6, 25.2), new GpsLocation(54.7, 25.3) });
            Polygon polygon = new Polygon(ring);
            Assert.Equal(new[] { 25.2, 54.6 }, polygon.coordinates[0][0]);
            MultiLineString lines = new MultiLineString();
            lines.AddLineString(ring);
            // Indexes are line, position, value: the first line's second position starts with the
            // second point's longitude, 25.3.
            Assert.Equal(25.3, lines.coordinates[0][1][0]);
            Circle circle = new Circle(new Point(1, 2), 5);
            // Point(1, 2) reads back as 2, 1, so a Point's coordinates follow the same
            // longitude-first order when seen through ICircle.Center.
            Assert.Equal(new[] { 2d, 1d }, ((ICircle)circle).Center.coordinates);
            // A box is its two corners, each longitude first: Point(3, 4) becomes 4, 3.
            Assert.Equal(new[] { new[] { 0d, 0d }, new[] { 4d, 3d } }, new Box(new Point(0, 0), new Point(3, 4)).coordinates);
        }

        [Fact]
        public void FeatureCollectionHoldsFeaturesWithCopiedProperties()
        {
            Dictionary<string, string> props = new Dictionary<string, string> { { "name", "a" } };
            Feature feature = new Feature(new Point(1, 1), props);
            // Changing the dictionary after the Feature is built must not show in the feature, so
            // the collection still reports "a".
            props["name"] = "b";
            IFeatureCollection collection = new FeatureCollection();
            collection.AddFeature(feature);
            Assert.Equal("a", collection.features[0].properties["name"]);
            // RemoveFeature returns true for a feature it held, and afterwards ContainsFeature is
            // false.
            Assert.True(collection.RemoveFeature(feature));
            Assert.False(collection.ContainsFeature(feature));
        }

        [Fact]
        public void PolygonCoordinatesSetterAppendsRingsReadInGeoJsonOrder()
        {
            Polygon polygon = new Polygon();
            polygon.coordinates = new[] { new[] { new[] { 25d, 54d }, new[] { 26d, 55d } } };
            // The second assignment adds its ring instead of replacing the first: two rings in
            // total, and the first one still starts at 25, 54.
            polygon.coordinates = new[] { new[] { new[] { 27d, 56d } } };
            Assert.Equal(2, polygon.coordinates.Length);
            Assert.Equal(new[] { 25d, 54d }, polygon.coordinates[0][0]);
        }

        [Fact]
        public void GetBoundsFindsTheCornersOrNullForNoPoints()
        {
            // With points (10, 5) and (20, -3), north-west takes the largest latitude and the
            // smallest longitude (20, -3), and south-east the smallest latitude and the largest
            // longitude (10, 5).
            IGpsBounds bounds = GpsBounds.GetBounds(new List<IGpsLocation> { new Place { Lat = 10, Long = 5 }, new Place { Lat = 20, Long = -3 } });
            Assert.Equal(20, bounds.NorthWest.Lat);
            Assert.Equal(-3, bounds.NorthWest.Long);
            Assert.Equal(10, bounds.SouthEast.Lat);
            Assert.Equal(5, bounds.SouthEast.Long);
            // A list with no points has no corners, and the result is null instead of an
            // exception.
            Assert.Null(GpsBounds.GetBounds(new List<IGpsLocation>()));
        }

        /// <summary>
        /// Two street fields with values 0.4 and 0.9, and an address field whose Parent is the 0.4
        /// street, added after the other street.
        /// </summary>
        private static Place StreetPlace()
        {
            Place place = new Place(new GpsLocation(1, 2));
            PlaceField street = new PlaceField("Main", PlaceFieldType.Street, 0.4);
            PlaceField address = new PlaceField("5", PlaceFieldType.Address, 0.1) { Parent = street };
            place.Fields.Add(street);
            place.Fields.Add(new PlaceField("Side", PlaceFieldType.Street, 0.9));
            place.Fields.Add(address);
            return place;
        }

        [Fact]
        public void PlaceFindsFieldsAndFormatsThem()
        {
            Place place = StreetPlace();
            // Main, with 0.4, wins over Side, with 0.9. Given two types, the search is expected to
            // return the address under that street.
            Assert.Equal("Main", place.FindNearest(PlaceFieldType.Street).Name);
            Assert.Equal("5", place.FindNearest(PlaceFieldType.Street, PlaceFieldType.Address).Name);
            Assert.Equal(2, place.FindAll(PlaceFieldType.Street).Count);
            // "{1:d}" lists every field of type 1 with its value in brackets, separated by commas.
            Assert.Equal("Main (0.4), Side (0.9)", place.ToString("{1:d}"));
            Assert.Equal("Main 5", place.ToString("{&2}"));
            place.Fields.Add(new PlaceField("Nowhere", PlaceFieldType.None, 2));
            // A token whose type has no matching field formats to an empty string, not to the
            // token text.
            Assert.Equal("", place.ToString("{3:d}"));
        }

        [Fact]
        public void PlaceFormatAlternativesPickTheNearestAndPreferTheAddressOfTheNearestStreet()
        {
            Place place = StreetPlace();
            Assert.Equal("Main 5", place.ToString("{1~&2}"));
            // Both alternative forms settle on the address of the nearest street. An empty place
            // gives an empty string.
            Assert.Equal("5", place.ToString("{&2&1~1}"));
            Assert.Equal("", new Place().ToString("{1|2}"));
        }

        [Fact]
        public void PlaceFinderFactoryLoadsTheProviderAssemblyOrReturnsNull()
        {
            // Only the provider whose assembly can be loaded yields a finder. The others return
            // null and do not throw.
            Assert.IsType<Jalterex.OsmReverseGeocoding.OsmPlaceFinder>(PlaceFinderFactory.CreateOsmPlaceFinder());
            Assert.Null(PlaceFinderFactory.CreateGooglePlaceFinder());
            Assert.Null(PlaceFinderFactory.CreateMapXPlaceFinder("x"));
        }

        [Fact]
        public void GpsCoordinatesListIsBuiltOnce()
        {
            // Both calls return the same instance, so the list is built on the first call and then
            // reused.
            Assert.Same(GpsCoordinates.GetList(), GpsCoordinates.GetList());
        }

        [Fact]
        public void JsonWriterWritesCompactEscapedJson()
        {
            JsonObject obj = new JsonObject();
            obj.Add("s", "a,b\"/\n");
            obj.Add("n", 1.5);
            JsonArray array = new JsonArray();
            array.Add(true);
            array.Add(3);
            obj.Add("a", array);
            StringWriter writer = new StringWriter();
            obj.Save(writer);
            // The output has no whitespace. Quote, slash and newline are escaped as \", \/ and \n
            // while the comma is left as it is, and keys keep the order in which they were added.
            Assert.Equal("{\"s\":\"a,b\\\"\\/\\n\",\"n\":1.5,\"a\":[true,3]}", writer.ToString());
        }
    }
}
