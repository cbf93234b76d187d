using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Proxy around a database connection object
    /// </summary>
    public interface IProxyConnection<TConnection> : IDisposable where TConnection : class, IDbConnection
    {
        /// <summary>
        /// Return IDbConnection object
        /// </summary>
        TConnection Connection { get; }

        /// <summary>
        /// Indicate if IDbConnection can be disposed
        /// </summary>
        bool Disposable { get; }

        /// <summary>
        /// Open connection object
        /// </summary>
        void Open();

        /// <summary>
        /// Close connection
        /// </summary>
        void Close();
    }
}
