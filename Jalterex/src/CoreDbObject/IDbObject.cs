namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Marks a DB-object that can take part in a DBa-layer transaction scope (<see cref="IDbTran"/>).
    /// </summary>
    public interface IDbObject
    {
    }
}
