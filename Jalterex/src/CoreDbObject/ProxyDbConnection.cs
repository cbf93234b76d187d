using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Wraps a connection that it may or may not own. Only an owned ("disposable") connection is
    /// closed or disposed through the proxy, so a shared one outlives many proxies.
    /// </summary>
    public class ProxyDbConnection<TConnection> : Jalterex.CoreDbObject.IProxyConnection<TConnection> where TConnection : class, IDbConnection
    {
        private bool _disposed;

        // By default connection is NOT DISPOSABLE 
        private bool _disposable = false;

        // by default generic connection is set to default<TConnection>  which is null for classes
        private TConnection _connection = default(TConnection);

        #region CTOR


        public ProxyDbConnection(TConnection connection, bool disposable)
        {
            if (connection == null)
                throw new ArgumentNullException("connection", "ProxyDbConnection ctor");

            _connection = connection;
            _disposable = disposable;
        }

        #endregion

        #region PROPERTIES
        
        public TConnection Connection
        {
            get { return _connection; }
        }

        public bool Disposable
        {
            get { return _disposable; }
        }

        #endregion

        #region METHODS
        
        /// <summary>
        /// Opening an ADO.NET connection that is already open throws, so the call is skipped in
        /// that case. This lets several proxies call Open on one shared connection.
        /// </summary>
        public void Open()
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();
        }

        /// <summary>
        /// A connection that is not owned stays open for its other users.
        /// </summary>
        public void Close()
        {
            if (Disposable)
                _connection.Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code and a disposable connection is disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and the connection is left alone.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            lock (this)
            {
                // The flag makes repeated Dispose calls do nothing.
                if (!_disposed)
                {
                    // The connection is disposed only on an explicit Dispose of an owned
                    // connection. From the finalizer it is left alone, since it may already have
                    // been finalized.
                    if (disposing && _disposable)
                    {
                        _connection.Dispose();
                    }
                    _disposed = true;
                }
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~ProxyDbConnection()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion

    }
}
