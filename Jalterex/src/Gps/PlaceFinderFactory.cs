/*
 * Builds reverse-geocoding implementations by loading a type from another assembly by its
 * assembly-qualified name, finding a constructor that matches the wanted arguments and invoking it
 * through reflection, then casting the result to IPlaceFinder or, in one case, IRailRoads. Every
 * factory method catches any exception from that chain, logs it and returns null, so callers learn
 * of a failure only from a null result. Some methods ask Type.GetType to throw for a missing type;
 * others let it return null and fail on the next line, with the same outcome. Each call creates a
 * new instance, and nothing is cached.
 */
using Jalterex.Logging;

namespace Jalterex.Gps
{
    /// <summary>
    /// Factory class for creating IPlaceFinder implementations.
    /// </summary>
    public static class PlaceFinderFactory
    {
        /// <summary>
        /// Shared by all factory methods; only the error path writes to it.
        /// </summary>
        private static ILog log = LogManager.GetLogger();

        /// <summary>
        /// Create IPlaceFinder implementation of type AkisPlaceFinder.
        /// </summary>
        /// <param name="akisLayerMappingsFilePath">Path to AKIS layer mappings file.</param>
        /// <param name="mapName">Name of geocoding map.</param>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateAkisPlaceFinder(string akisLayerMappingsFilePath, string mapName)
        {
            // Stays null unless the construct-and-cast steps all succeed, and is the value
            // returned after a logged failure.
            IPlaceFinder placeFinder = null;
            try
            {
                // Passing true for throwOnError and false for ignoreCase makes a missing assembly
                // or type throw right here, with the name matched exactly as written.
                System.Type akisType = System.Type.GetType("Jalterex.AkisReverseGeocoding.AkisPlaceFinder,AkisReverseGeocoding", true, false);
                // The constructor is looked up by its exact parameter list, two strings in this
                // order. GetConstructor returns null if no public constructor has that signature,
                // and the Invoke below then throws.
                System.Reflection.ConstructorInfo cor = akisType.GetConstructor(new System.Type[] { typeof(string), typeof(string) });
                // The two arguments are passed in the order of that signature. An exception thrown
                // inside the constructor reaches the catch wrapped in a TargetInvocationException,
                // and a type that does not implement IPlaceFinder fails the cast with
                // InvalidCastException.
                placeFinder = (IPlaceFinder)cor.Invoke(new object[] { akisLayerMappingsFilePath, mapName });
            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed, so the method falls through and returns
                // null.
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateAkisPlaceFinder while creating AkisPlaceFinder", ex);
            }
            return placeFinder;
        }

        /// <summary>
        /// Create IPlaceFinder implementation of type DbPlaceFinder.
        /// </summary>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateDbPlaceFinder()
        {
            IPlaceFinder placeFinder = null;
            try
            {
                // Without throwOnError, a type or assembly that cannot be found yields null, and
                // calling GetConstructor on it throws NullReferenceException, which the catch
                // handles like any other failure.
                System.Type dbType = System.Type.GetType("Jalterex.DbReverseGeocoding.DbPlaceFinder,DbReverseGeocoding");
                // An empty type array selects the public parameterless constructor.
                System.Reflection.ConstructorInfo cor = dbType.GetConstructor(new System.Type[0]);
                // An empty argument array matches the parameterless constructor found above.
                placeFinder = (IPlaceFinder)cor.Invoke(new object[0]);
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateAkisPlaceFinder while creating DbPlaceFinder", ex);
            }
            return placeFinder;
        }
        
        /// <summary>
        /// Create IPlaceFinder implementation of type Map24PlaceFinder.
        /// </summary>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateMap24PlaceFinder()
        {
            IPlaceFinder placeFinder = null;
            try
            {
                // Uses the same lookup pattern as CreateDbPlaceFinder: a missing type surfaces as
                // an exception on the next line rather than here.
                System.Type map24Type = System.Type.GetType("Jalterex.Map24ReverseGeocoding.Map24PlaceFinder,Map24ReverseGeocoding");
                System.Reflection.ConstructorInfo cor = map24Type.GetConstructor(new System.Type[0]);
                placeFinder = (IPlaceFinder)cor.Invoke(new object[0]);
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateMap24PlaceFinder while creating Map24PlaceFinder", ex);
            }
            return placeFinder;
        }
        
        /// <summary>
        /// Create IPlaceFinder implementation of type MapXPlaceFinder.
        /// </summary>
        /// <param name="mapXLayerMappingsFilePath">Path to MapX layer mappings file.</param>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateMapXPlaceFinder(string mapXLayerMappingsFilePath)
        {
            IPlaceFinder placeFinder = null;
            try
            {
                // Throws immediately for a missing assembly or type, because throwOnError is true.
                System.Type mapXType = System.Type.GetType("Jalterex.MapXReverseGeocoding.MapXPlaceFinder,MapXReverseGeocoding", true, false);
                // Requires a public constructor that takes exactly one string, the mappings file
                // path. The path is passed through without any check, so only that constructor can
                // react to a null or wrong path.
                System.Reflection.ConstructorInfo cor = mapXType.GetConstructor(new System.Type[] { typeof(string) });
                placeFinder = (IPlaceFinder)cor.Invoke(new object[] { mapXLayerMappingsFilePath });
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateMapXPlaceFinder while creating MapXPlaceFinder", ex);
            }
            return placeFinder;
        }

        /// <summary>
        /// Create IRailRoads implementation of type MapXTaldelixPlaceFinder.
        /// </summary>
        /// <param name="mapXLayerMappingsFilePath">Path to MapX layer mappings file.</param>
        /// <returns>IRailRoads implementation instance.</returns>
        public static IRailRoads CreateMapXTaldelixPlaceFinder(string mapXLayerMappingsFilePath)
        {
            // Unlike the other methods, the result is typed as IRailRoads, so the constructed
            // object must implement that interface rather than IPlaceFinder.
            IRailRoads placeFinder = null;
            try
            {
                System.Type mapXType = System.Type.GetType("Jalterex.MapXReverseGeocoding.MapXTaldelixPlaceFinder,MapXReverseGeocoding", true, false);
                System.Reflection.ConstructorInfo cor = mapXType.GetConstructor(new System.Type[] { typeof(string) });
                // The cast to IRailRoads fails with InvalidCastException when the loaded type
                // lacks that interface, and the method then returns null.
                placeFinder = (IRailRoads)cor.Invoke(new object[] { mapXLayerMappingsFilePath });
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateMapXTaldelixPlaceFinder while creating MapXPlaceFinder", ex);
            }
            return placeFinder;
        }

        /// <summary>
        /// Create IPlaceFinder implementation of type MapCenterPlaceFinder.
        /// </summary>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateMapCenterPlaceFinder()
        {
            IPlaceFinder placeFinder = null;
            try
            {
                System.Type mapCenterType = System.Type.GetType("Jalterex.MapCenterReverseGeocoding.MapCenterPlaceFinder,MapCenterReverseGeocoding");
                System.Reflection.ConstructorInfo cor = mapCenterType.GetConstructor(new System.Type[0]);
                placeFinder = (IPlaceFinder)cor.Invoke(new object[0]);
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateMapCenterPlaceFinder while creating MapCenterPlaceFinder", ex);
            }
            return placeFinder;
        }

        /// <summary>
        /// Create IPlaceFinder implementation of type OsmPlaceFinder.
        /// </summary>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateOsmPlaceFinder()
        {
            IPlaceFinder placeFinder = null;
            try
            {
                System.Type osmType = System.Type.GetType("Jalterex.OsmReverseGeocoding.OsmPlaceFinder,OsmReverseGeocoding");
                System.Reflection.ConstructorInfo cor = osmType.GetConstructor(new System.Type[0]);
                placeFinder = (IPlaceFinder)cor.Invoke(new object[0]);
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateOsmPlaceFinder while creating OsmPlaceFinder", ex);
            }
            return placeFinder;
        }
        
        /// <summary>
        /// Create IPlaceFinder implementation of type MapXtremePlaceFinder.
        /// </summary>
        /// <param name="mapXtremeLayerMappingsFilePath">Path to MapXtreme layer mappings file.</param>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateMapXtremePlaceFinder(string mapXtremeLayerMappingsFilePath)
        {
            IPlaceFinder placeFinder = null;
            try
            {
                // Resolves the same type name as the parameterless overload below, but with
                // throwOnError set, and needs the one-string constructor instead.
                System.Type mapXType = System.Type.GetType("Jalterex.MapXtremeReverseGeocoding.MapXtremePlaceFinder,MapXtremeReverseGeocoding", true, false);
                System.Reflection.ConstructorInfo cor = mapXType.GetConstructor(new System.Type[] { typeof(string) });
                placeFinder = (IPlaceFinder)cor.Invoke(new object[] { mapXtremeLayerMappingsFilePath });
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateMapXtremePlaceFinder while creating MapXtremePlaceFinder", ex);
            }
            return placeFinder;
        }

        /// <summary>
        /// Create IPlaceFinder implementation of type MapXtremePlaceFinder.
        /// </summary>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateMapXtremePlaceFinder()
        {
            IPlaceFinder placeFinder = null;
            try
            {
                // This overload picks the parameterless constructor of the same MapXtreme type, so
                // that type must offer both constructors for both factory methods to succeed.
                System.Type mapXType = System.Type.GetType("Jalterex.MapXtremeReverseGeocoding.MapXtremePlaceFinder,MapXtremeReverseGeocoding");
                System.Reflection.ConstructorInfo cor = mapXType.GetConstructor(new System.Type[0]);
                placeFinder = (IPlaceFinder)cor.Invoke(new object[0]);
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateMapXtremePlaceFinder while creating MapXtremePlaceFinder", ex);
            }
            return placeFinder;
        }

        /// <summary>
        /// Create IPlaceFinder implementation of type GooglePlaceFinder.
        /// </summary>
        /// <returns>IPlaceFinder implementation instance.</returns>
        public static IPlaceFinder CreateGooglePlaceFinder()
        {
            IPlaceFinder placeFinder = null;
            try
            {
                System.Type googleType = System.Type.GetType("Jalterex.GoogleReverseGeocoding.GooglePlaceFinder,GoogleReverseGeocoding");
                System.Reflection.ConstructorInfo cor = googleType.GetConstructor(new System.Type[0]);
                placeFinder = (IPlaceFinder)cor.Invoke(new object[0]);
            }
            catch (System.Exception ex)
            {
                log.Error("TCoreLib.Gps.PlaceFinderFactory.CreateGooglePlaceFinder while creating GooglePlaceFinder", ex);
            }
            // Returns null after any logged failure, as every method in this class does.
            return placeFinder;
        }
    }
}
