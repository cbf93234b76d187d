/*
 * Wraps an ADO.NET transaction together with the connection it was opened on, and exposes commit,
 * rollback and membership of CoreDbObject instances through the explicitly implemented IDbTran
 * interface. Add and Remove only check the argument, then pass this wrapper to the object's own
 * AcceptOuterTransaction or RemoveFromOuterTransaction. Contain compares the object's
 * OuterTransaction with this instance by reference. Every IDbTran member throws
 * ObjectDisposedException once Dispose has run, and an explicit Dispose raises the Disposing event
 * before it disposes the transaction and then the connection.
 */
using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Proxy for database transaction
    /// </summary>
    /// <typeparam name="TTransaction">Database transaction type</typeparam>
    /// <typeparam name="TConnection">Database connection type</typeparam>
    public abstract class CoreDbTran<TTransaction, TConnection> :
        IDisposable,
        IDbTran
        where TTransaction: class, IDbTransaction
        where TConnection: class, IDbConnection
    {
        /// <summary>
        /// Set once by Dispose(bool) under the instance lock; each IDbTran member checks it, but
        /// the NativeTransaction getters do not.
        /// </summary>
        private bool _disposed = false;

        private TTransaction _transaction = null;
        private TConnection _connection = null;

        /// <summary>
        /// Crate instance object using existing transaction
        /// </summary>
        /// <param name="transaction">Wrapped transaction</param>
        protected CoreDbTran(TTransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction",
                    "CoreDbTran.ctor");

            _transaction = transaction;
            // The connection is cast and stored now because Dispose disposes this field directly
            // instead of reading it back from the transaction; the cast throws
            // InvalidCastException if the transaction's connection is not a TConnection.
            _connection = (TConnection)(_transaction.Connection);
        }

        internal TTransaction NativeTransaction 
        {
            get
            {
                return _transaction;
            }
        }

        IDbTransaction IDbTran.NativeTransaction
        {
            get { return _transaction; }
        }
        #region IDbTran Members

        /// <summary>
        /// Make commit
        /// </summary>
        void IDbTran.Commit()
        {
            if (_disposed)
                throw new ObjectDisposedException("CoreDbTran");
            _transaction.Commit();
        }
        /// <summary>
        /// Make rollback
        /// </summary>
        void IDbTran.Rollback()
        {
            if (_disposed)
                throw new ObjectDisposedException("CoreDbTran");
            // Rollback is attempted only while the transaction still reports a connection;
            // otherwise the call returns without doing anything.
            if(_transaction.Connection != null)
                _transaction.Rollback();
        }
        /// <summary>
        /// Add object to transaction
        /// </summary>
        /// <param name="dbObj">Adding object</param>
        void IDbTran.Add(IDbObject dbObj)
        {
            if (_disposed)
                throw new ObjectDisposedException("CoreDbTran");
            if (dbObj == null)
                throw new ArgumentNullException("dbObj", "CoreDbTran.Add");

            CoreDbObject<TTransaction, TConnection> dbobj
                = dbObj as CoreDbObject<TTransaction, TConnection>;

            // Objects built for a different transaction or connection type, or not derived from
            // CoreDbObject at all, fail the as-cast and are rejected here.
            if (dbobj == null)
                throw new ArgumentException(
                    "CoreDbTran.Add() requires CoreDbObject descendant", "dbObj");

            // connect
            dbobj.AcceptOuterTransaction(this);
        }
        /// <summary>
        /// Remove object from transaction
        /// </summary>
        /// <param name="dbObj">Removing object</param>
        void IDbTran.Remove(IDbObject dbObj)
        {
            if (_disposed)
                throw new ObjectDisposedException("CoreDbTran");
            if (dbObj == null)
                throw new ArgumentNullException("dbObj", "CoreDbTran.Add");

            CoreDbObject<TTransaction, TConnection> dbobj
                = dbObj as CoreDbObject<TTransaction, TConnection>;

            if (dbobj == null)
                throw new ArgumentException(
                    "CoreDbTran.Add() requires CoreDbObject descendant", "dbObj");

            // disconnect
            dbobj.RemoveFromOuterTransaction(this);
        }

        /// <summary>
        /// Check object for partisipation in transaction
        /// </summary>
        /// <param name="dbObj">Checking object</param>
        /// <returns>True if the object participates in this transaction</returns>
        bool IDbTran.Contain(IDbObject dbObj)
        {
            if (_disposed)
                throw new ObjectDisposedException("CoreDbTran");
            if (dbObj == null)
                throw new ArgumentNullException("dbObj", "CoreDbTran.Contain()");

            CoreDbObject<TTransaction, TConnection> dbobj
                = dbObj as CoreDbObject<TTransaction, TConnection>;

            if (dbobj == null)
                throw new ArgumentException(
                    "CoreDbTran.Contain() requires CoreDbObject descendant", "dbObj");

            // Membership means the object's OuterTransaction is this very wrapper instance, not
            // merely another wrapper around the same native transaction.
            return object.ReferenceEquals(this, dbobj.OuterTransaction);

        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose transaction
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose and disconnect inner resources
        /// </summary>
        /// <param name="disposing">Specify true for calling explicitly</param>
        protected virtual void Dispose(bool disposing)
        {
            // The lock makes concurrent Dispose calls run one at a time, so the disposal steps
            // below run at most once.
            lock (this)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // Subscribers are notified before the transaction and connection are
                        // disposed, and the handler list is then cleared so no subscriber is
                        // raised again or kept referenced.
                        OnDisposing(new EventArgs());
                        Disposing = null;
                        if (_transaction != null)
                        {
                            try
                            {
                                _transaction.Dispose();
                            }
                            finally
                            {
                                // The connection is disposed in finally so that it is still
                                // released when disposing the transaction throws.
                                _connection.Dispose();
                            }
                        }
                    }
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// Object cleanup.
        /// </summary>
        ~CoreDbTran()
        {
            // The finalizer passes false, so only the flag is set and the managed transaction and
            // connection objects are left alone.
            Dispose(false);
        }

        /// <summary>
        /// Raise on object disposal. Usefull for disconnect encapsulated data objects.
        /// </summary>
        public event EventHandler Disposing;

        /// <summary>
        /// The OnDisposing event method.
        /// </summary>
        /// <param name="ea">EventArgs.</param>
        protected virtual void OnDisposing(EventArgs ea)
        {
            if (Disposing != null)
            {   
                Disposing(this, ea);
            }
        }
        #endregion
    }
}
