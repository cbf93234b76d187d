namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Interface represent DB-layer object
    /// </summary>
    public interface IDbaLayer
    {
        /// <summary>
        /// Begin a new DB-transaction for all Select, Insert, Update, Delete events
        /// registerd in this DBa-layer transaction scope.
        /// Attention only one DB-transaction can be enabled at the chosen DBa-layer    
        /// </summary>
        /// <returns>Create new DB-transaction</returns>
        IDbTran BeginTransaction();
    }
}
