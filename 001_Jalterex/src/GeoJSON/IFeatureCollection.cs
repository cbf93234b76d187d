namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Feature membership operations. Remove and Contains report whether the feature was found.
    /// </summary>
    public interface IFeatureCollection : IGeoJsonObj
    {
        void AddFeature(IFeature f);
        bool RemoveFeature(IFeature f);
        bool ContainsFeature(IFeature f);
    }
}
