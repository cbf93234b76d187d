namespace Jalterex.FilterChain
{
    /// <summary>
    /// Represent a filter object in FilterChain
    /// </summary>
    public interface IFilter<T>
    {
        /// <summary>
        /// Returns the filtered value; a chain is itself a filter.
        /// </summary>
        T Execute(T input);
    }
}
