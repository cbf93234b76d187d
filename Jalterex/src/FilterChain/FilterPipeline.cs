/*
 * Runs a value through a singly linked list of filters. Register appends each filter to the tail
 * of the list that starts at _root, and Execute hands the input to the first filter, whose
 * ExecuteInternal passes each result on to the next.
 */
using System;

namespace Jalterex.FilterChain
{
    public class FilterPipeline< T > : FilterBase< T >, IFilterChain< T >
    {
        /// <summary>
        /// Head of the chain; while it is null, Execute returns its input unchanged.
        /// </summary>
        FilterBase< T > _root = null;

        /// <summary>
        /// Executes the registered filters in turn, starting with the first one.
        /// </summary>
        public override T Execute( T input )
        {
            if( input == null )
                throw new ArgumentNullException( "input" );

            if( _root != null )
                return _root.ExecuteInternal( input );
            else
                return input;
        }

        public virtual IFilterChain< T > Register( IFilter< T > filter )
        {
            if( filter == null ) throw new ArgumentNullException( "input" );

            FilterBase< T > filterBaseInput = filter as FilterBase< T >;

            if( filterBaseInput == null )
                throw new ArgumentException( "FilterPipeline.Register(IFilter<T>) requires FilterBase descendant." );

            // Without this flag, adding a filter already in a chain would link its tail back to
            // it, so ExecuteInternal would recurse without end.
            if( filterBaseInput._registered )
                throw new ArgumentException( "FilterPipeline.Register(IFilter<T>) requires a filter that is in no chain yet." );
            filterBaseInput._registered = true;
            
            if( _root == null )
            {
                _root = filterBaseInput;
            }
            else
            {
                _root.Register(filterBaseInput);
            }
            // Returning the chain allows calls such as p.Register(a).Register(b).
            return this;
        }
    }
}
