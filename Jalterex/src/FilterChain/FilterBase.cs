namespace Jalterex.FilterChain
{
    public abstract class FilterBase<T> : IFilter<T>
    {
        FilterBase< T > _next = null;

        /// <summary>
        /// The chain is linked through the filters themselves, so a filter joins one chain once.
        /// </summary>
        internal bool _registered = false;

        public abstract T Execute( T input );

        /// <summary>
        /// Recursion goes one level per filter, so stack depth grows with the chain length.
        /// </summary>
        internal T ExecuteInternal( T input )
        {
            T result = Execute( input );
            if( _next != null ) result = _next.ExecuteInternal( result );
            return result;
        }

        /// <summary>
        /// This walks to the end of the chain, so each registration takes time in proportion to the
        /// chain length.
        /// </summary>
        internal void Register( FilterBase< T > filter )
        {                       
            if( _next == null )
            {
                _next = filter;
            }
            else
            {
                _next.Register( filter );
            }
        }
    }
}
