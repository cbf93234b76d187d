using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Interface represent DB-transaction object for DBa-layer
    /// the DBa-layer object has only one transaction enabled at a time.
    /// </summary>
    public interface IDbTran : IDisposable
    {
        /// <summary>
        /// Commits database transaction.
        /// </summary>
        void Commit();

        /// <summary>
        /// Rollback a transaction from a pending state. 
        /// </summary>
        void Rollback();

        /// <summary>
        /// Add DB-object to the DB-layer transaction scope
        /// </summary>
        void Add(IDbObject dbObj);

        /// <summary>
        /// Remove DB-object from the DB-layer transaction scope
        /// </summary>
        void Remove(IDbObject dbObj);

        /// <summary>
        /// Check if DB-object participat in the DB-layer transaction scope
        /// </summary>
        bool Contain(IDbObject dbObj);

        /// <summary>
        /// The wrapped ADO.NET transaction that the DB-objects in the scope run their commands in.
        /// </summary>
        IDbTransaction NativeTransaction { get; }
    }
}
