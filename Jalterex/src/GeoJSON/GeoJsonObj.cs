/*
 * Abstract GeoJSON base; every concrete subclass must supply its type name.
 */
namespace Jalterex.GeoJSON
{
    public abstract class GeoJsonObj : IGeoJsonObj
    {
        public abstract string type
        {
            get;
        }

        protected GeoJsonObj() { }
    }
}
