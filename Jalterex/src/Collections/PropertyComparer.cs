using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Jalterex.Collections
{
    /// <summary>
    /// Sorts by one property, read by the descriptor's name through reflection on every comparison.
    /// </summary>
    public class PropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor _property;
        private ListSortDirection _direction;

        #region  Construction
        
        public PropertyComparer( PropertyDescriptor property, ListSortDirection direction )
        {
            this._property = property;
            this._direction = direction;
        }

        #endregion Construction

        #region IComparer<T> Members

        public int Compare( T xWord, T yWord )
        {
            // Get property values
            object xValue = GetPropertyValue( xWord, _property.Name );
            // The property is looked up on each item's runtime type, so items of derived types can
            // expose it.
            object yValue = GetPropertyValue( yWord, _property.Name );

            // Determine sort order
            if( _direction == ListSortDirection.Ascending )
            {
                return CompareAscending( xValue, yValue );
            }   
            else
            {
                return CompareDescending( xValue, yValue );
            } 
        }
        
        // Compare two property values of any type
        private int CompareAscending( object xValue, object yValue )
        {
            // An IComparable value decides through its own CompareTo. Otherwise equal values give
            // 0, and the rest fall back to a culture-sensitive comparison of their ToString text.
            int result;

            // A null value sorts before any other, and two nulls are equal.
            if( xValue == null || yValue == null )
                return ( xValue == null ? 0 : 1 ) - ( yValue == null ? 0 : 1 );

            // If values implement IComparable
            if( xValue is IComparable )
            {
                result = ( ( IComparable )xValue ).CompareTo( yValue );
            }
            // If values don't implement IComparable but are equivalent
            else if( xValue.Equals( yValue ) )
            {
                result = 0;
            }
            // Values don't implement IComparable and are not equivalent, so compare as string values
            else
                result = xValue.ToString().CompareTo( yValue.ToString() );

            // Return result
            return result;
        }

        public bool Equals( T xWord, T yWord )
        {
            return xWord.Equals( yWord );
        }

        public int GetHashCode( T obj )
        {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Descending only negates the ascending result, so equal values still give 0.
        /// </summary>
        private int CompareDescending( object xValue, object yValue )
        {
            // Return the ascending result reversed for descending sort order
            return CompareAscending( xValue, yValue ) * -1;
        }

        #endregion

        private object GetPropertyValue( T value, string property )
        {
            PropertyInfo propertyInfo = value.GetType().GetProperty( property );

            return propertyInfo.GetValue( value, null );
        }
    }
}
