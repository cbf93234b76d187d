namespace Jalterex.FilterChain
{
    /// <summary>
    /// Represent a chain of filters
    /// </summary>
    public interface IFilterChain<T> : IFilter<T>
    {
        /// <summary>
        /// Register new filter in filter chain
        /// </summary>
        IFilterChain<T> Register(IFilter<T> filter);

    }
}
