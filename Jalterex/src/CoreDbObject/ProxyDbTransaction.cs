using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
    /// <summary>
    /// Generic wrapper for <typeparamref name="TTransaction"/> (IDbTransaction)
    /// </summary>
    /// <typeparam name="TTransaction">IDbTransaction type for proxing</typeparam>
    public class ProxyDbTransaction<TTransaction> :
        IProxyTransaction<TTransaction>,
        IDisposable
        where TTransaction : class, IDbTransaction
    {
        private bool _disposed;
        /// <summary>
        /// When false, this proxy never commits or disposes the wrapped transaction; the owner
        /// outside keeps that responsibility.
        /// </summary>
        private bool _disposable = false; 

        private TTransaction _transaction = null;

        /// <summary>
        /// Make new instance of ProxyDbTransaction
        /// </summary>
        /// <param name="transaction">Wrapping transaction object</param>
        /// <param name="disposable">Specify transaction can be disposed</param>
        public ProxyDbTransaction(TTransaction transaction, bool disposable)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction",
                    "ProxyDbTransaction ctor");

            _transaction = transaction;
            _disposable = disposable;
        }

        /// <summary>
        /// Provide access for wrapped transaction
        /// </summary>
        public TTransaction Transaction
        {
            get { return _transaction; }
        }

        /// <summary>
        /// Specify transaction is disposable
        /// </summary>
        public bool Disposable
        {
            get { return _disposable; }
        }

        /// <summary>
        /// Commit transaction
        /// </summary>
        public void Commit()
        {
            // A non-owning proxy skips the commit, but Rollback below always goes through.
            if (Disposable)
                _transaction.Commit();
        }

        /// <summary>
        /// Rollback transaction
        /// </summary>
        public void Rollback()
        {
            _transaction.Rollback();
        }

        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose wrapped object and suppress finalization
        /// </summary>
        /// <param name="disposing">Caller flag</param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (!_disposed)
                {
                    // The wrapped transaction is disposed only on an explicit Dispose by an owning
                    // proxy, never from the finalizer.
                    if (disposing && _disposable)
                    {
                        _transaction.Dispose();
                    }
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~ProxyDbTransaction()
        {
            Dispose(false);
        }
    }
}
