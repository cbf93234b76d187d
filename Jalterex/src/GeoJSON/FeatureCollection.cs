/*
 * Keeps an ordered list of features behind the GeoJSON "FeatureCollection" type. Changes go
 * through AddFeature and RemoveFeature, which reject null.
 */
using System;
using System.Collections.Generic;
using Jalterex.Gps;
using System.Xml.Serialization;

namespace Jalterex.GeoJSON
{
    public class FeatureCollection : GeoJsonObj, IFeatureCollection
    {
        private List<IFeature> _features;

        public FeatureCollection()
        {
            _features = new List<IFeature>();
        }

        public FeatureCollection(ICollection<IFeature> features)
        {
            if (features == null) throw new ArgumentNullException("features");
            // Copies the caller's collection, so later changes to that collection do not reach
            // this one.
            _features = new List<IFeature>(features);
        }

        #region IFeatureCollection Members


        public override string type
        {
            get
            {
                return "FeatureCollection";
            }
        }

        public virtual IFeature[] features
        {
            get
            {
                //[ IFeature, IFeature, ...]
                return _features.ToArray();
            }
        }
        public void AddFeature(IFeature f)
        {
            if (f == null) throw new ArgumentNullException("f");
            _features.Add(f);
        }

        public bool RemoveFeature(IFeature f)
        {
            if (f == null) throw new ArgumentNullException("f");
            // List.Remove uses Equals and removes only the first equal feature, returning false
            // when none is found.
            return _features.Remove(f);
        }

        public bool ContainsFeature(IFeature f)
        {
            if (f == null) throw new ArgumentNullException("f");
            return _features.Contains(f);
        }

        #endregion IFeatureCollection Members
    }
}
