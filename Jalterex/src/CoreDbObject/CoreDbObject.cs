/*
 * Gives data objects their ADO.NET connection and transaction, taken from an outer CoreDbTran
 * scope when the object has joined one and otherwise made fresh by the subclass's two abstract
 * factory methods. AcceptOuterTransaction joins a scope and subscribes to its Disposing event.
 * RemoveFromOuterTransaction leaves the scope, and DisposingTransactionHandler clears the
 * reference when the scope is disposed. The single _outerTransaction field is the shared state:
 * every Get method asks IsInOuterTransaction to pick its path, and the proxy methods pass along
 * whether the object sits outside a scope.
 */
using System;
using System.Data;

namespace Jalterex.CoreDbObject
{
	#region CoreDbObject

	public abstract class CoreDbObject<TTransaction, TConnection> :
		IDbObject
    where TTransaction : class
                       , IDbTransaction
	where TConnection  : class
                       , IDbConnection
	{
		#region [ Fields ]        
        
		/// <summary>
		/// External database transaction scope
		/// </summary>
		private CoreDbTran<TTransaction, TConnection> _outerTransaction = null;

		#endregion

		#region [ Properties ]

		#region IDbEntity specific
		/// <summary>
		/// Returns null whenever the object is not in a scope.
		/// </summary>
		protected internal IDbTran OuterTransaction
		{
			get { return _outerTransaction; }
		}
		#endregion

		/// <summary>
		/// Means that activity occurs inside external transaction scope
		/// </summary>
		protected bool IsInOuterTransaction
		{
			get { return _outerTransaction != null; }
		}

		#endregion

		#region [ Methods ]

		#region IDbEntity specific

		/// <summary>
		/// Register instance against external transaction scope
		/// </summary>
		/// <param name="outerTransaction">External transaction object</param>
		internal void AcceptOuterTransaction(CoreDbTran<TTransaction, TConnection> outerTransaction)
		{
			if (outerTransaction == null)
				throw new ArgumentNullException("outerTransaction", "CoreDbObject.AcceptOuterTransaction()");

			// Joining the same transaction again is allowed and only resubscribes the handler. A
			// different transaction throws until the object leaves the current one.
			if(_outerTransaction != null && ! ReferenceEquals(_outerTransaction, outerTransaction))
				throw new DbaLayerException("Data object is alredy in other transaction scope");

			_outerTransaction = outerTransaction;
			// The handler clears the reference when the transaction is disposed, so the object
			// stops using it afterwards. It is subscribed once however often the object is added.
			_outerTransaction.Disposing -= DisposingTransactionHandler;
			_outerTransaction.Disposing += DisposingTransactionHandler;
		}

		/// <summary>
		/// UnRegister instance from external transaction scope
		/// </summary>
		/// <param name="outerTransaction">External transaction object</param>
		internal void RemoveFromOuterTransaction(CoreDbTran<TTransaction, TConnection> outerTransaction)
		{
			if (outerTransaction == null)
				throw new ArgumentNullException("outerTransaction", "CoreDbObject.RemoveFromOuterTransaction()");

			// Outside a scope nothing is checked or cleared, but the handler is still unsubscribed
			// from the given transaction below.
			if (this.IsInOuterTransaction)
			{
				// если есть транзакциия и ссылки на внешнюю транзакцию не равны, то бросаем эксепшн
                if(!ReferenceEquals(_outerTransaction, outerTransaction))
                    throw new DbaLayerException("Data object participates in other transaction scope");
      
				_outerTransaction = null;
			}

			// Runs even when the handler was never attached; removing a delegate that is not
			// subscribed has no effect.
			outerTransaction.Disposing -= DisposingTransactionHandler;
		}

		/// <summary>
		/// Handler for DbaTransaction disposing.
		/// </summary>
		internal void DisposingTransactionHandler(object sender, EventArgs e)
		{
			// The handler accepts only the transaction the object is registered with, so a
			// Disposing event from any other sender throws.
			if (! ReferenceEquals(sender, _outerTransaction))
				throw new DbaLayerException("Incorect object state");

			_outerTransaction = null;
		}
		#endregion

		#region [ ADO.NET ]

		protected TTransaction GetDatabaseTransaction()
		{
			TTransaction tran = null;
			if (this.IsInOuterTransaction)
			{
				// Inside a scope the outer native transaction is reused, not copied, and cast to
				// the provider type.
				tran = (TTransaction) this.OuterTransaction.NativeTransaction;
			}
			else
			{
				tran = CreateNewDbTransaction();
			}

			return tran;
		}

        protected TTransaction GetDatabaseTransaction(TConnection conn)
        {
            TTransaction tran = null;
        	// The outer transaction is reused only when conn is the very instance it runs on. Any
        	// other connection gets its own new transaction from BeginTransaction, even inside a
        	// scope.
        	if ( this.IsInOuterTransaction && ReferenceEquals(conn, this.OuterTransaction.NativeTransaction.Connection))
        		tran = (TTransaction) this.OuterTransaction.NativeTransaction;
			else
				tran = (TTransaction) conn.BeginTransaction();

            return tran;
        }
        
        protected TConnection GetDatabaseConnection()
        {
            TConnection conn = null;
            // Inside a scope the connection is the one the outer transaction runs on, so commands
            // join it.
            if (this.IsInOuterTransaction)
            {
                TTransaction transaction = (TTransaction) this.OuterTransaction.NativeTransaction;
                conn = (TConnection) transaction.Connection;
            } else {
			   conn = CreateNewDbConnection();
            }

            return conn;
        }

        protected ProxyDbConnection<TConnection> GetDatabaseConnectionProxy()
        {
            TConnection conn = GetDatabaseConnection();
            // The flag is true only when no outer scope is present, that is, when the connection
            // was just created here.
            return new ProxyDbConnection<TConnection>(conn, !IsInOuterTransaction);
        }

        protected ProxyDbTransaction<TTransaction> GetDatabaseTransactionProxy(TConnection conn)
        {
            TTransaction tran = GetDatabaseTransaction(conn);
            // The flag follows IsInOuterTransaction alone and not which branch
            // GetDatabaseTransaction took.
            return new ProxyDbTransaction<TTransaction>(tran, !IsInOuterTransaction);
        }

		/// <summary>
		/// Called only when there is no outer scope, and each call must return a new object.
		/// </summary>
		protected abstract TTransaction CreateNewDbTransaction();
		protected abstract TConnection CreateNewDbConnection();
		
		#endregion

		#endregion
	}
	#endregion
}
