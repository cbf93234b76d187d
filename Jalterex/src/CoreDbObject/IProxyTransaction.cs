using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Proxy around a database transaction object
    /// </summary>
    public interface IProxyTransaction<TTransaction> : IDisposable where TTransaction : class, IDbTransaction
    {
        /// <summary>
        /// Return IDbTransaction object
        /// </summary>
        TTransaction Transaction { get; }

        /// <summary>
        /// Indicate if IDbTransaction can be disposed
        /// </summary>
        bool Disposable { get; }

        /// <summary>
        /// Commit pending changes in database
        /// </summary>
        void Commit();

        /// <summary>
        /// Rollback pending changes in database
        /// </summary>
        void Rollback();
    }
}
