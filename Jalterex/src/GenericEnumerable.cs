using System.Collections;
using System.Collections.Generic;

namespace Jalterex
{
    /// <summary>
    /// Class that helps you convert IEnumerable to IEnumerable&lt;T&gt;
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericEnumerable<T> : IEnumerable<T>
    {
        /// <summary>
        /// The non-generic source; it is read again every time an enumerator is started.
        /// </summary>
        IEnumerable _enumerable;

        /// <summary>
        /// Creates an instance
        /// </summary>
        /// <param name="enumerable"></param>
        public GenericEnumerable(IEnumerable enumerable)
        {
            _enumerable = enumerable;
        }

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            // Each item is cast to T, so an item of another type throws InvalidCastException
            // during iteration.
            foreach (T item in _enumerable)
                yield return item;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
