namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Feature membership operations. Remove and Contains report whether the feature was found.
    /// </summary>
    public interface IFeatureCollection : IGeoJsonObj
    {
        /// <summary>
        /// Read-only array; AddFeature and RemoveFeature change the collection.
        /// </summary>
        IFeature[] features { get; }

        /// <summary>
        /// Add new feature object to collection
        /// </summary>
        void AddFeature(IFeature f);

        /// <summary>
        /// Remove feature object from collection
        /// </summary>
        bool RemoveFeature(IFeature f);

        /// <summary>
        /// Check if collection contains feature object
        /// </summary>
        bool ContainsFeature(IFeature f);
    }
}
