using System;
using System.Collections.Generic;

namespace Jalterex.GenericRepository
{
    /// <summary>
    /// Unit of work collecting database operations
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// Begin a new transaction
        /// </summary>
        ITransaction BeginTransaction();

        /// <summary>
        /// End the given transaction
        /// </summary>
        void EndTransaction(ITransaction transaction);

        /// <summary>
        /// Attach entity to the unit of work
        /// </summary>
        void Attach<TEntity>(TEntity entity) where TEntity : class;

        /// <summary>
        /// Detach entity from the unit of work
        /// </summary>
        void Detach<TEntity>(TEntity entity) where TEntity : class;

        /// <summary>
        /// Add insert command in the unit of work
        /// </summary>
        void Insert<TEntity>(TEntity entity) where TEntity : class;

        /// <summary>
        /// Add update command in the unit of work
        /// </summary>
        void Update<TEntity>(TEntity entity) where TEntity : class;

        /// <summary>
        /// Add delete command in the unit of work
        /// </summary>
        void Delete<TEntity>(TEntity entity) where TEntity : class;

        /// <summary>
        /// Select database entity
        /// </summary>
        TEntity GetById<TEntity, TPrimaryKey>(TPrimaryKey pk) where TEntity : class;

        /// <summary>
        /// Select all database entities
        /// </summary>
        IEnumerable<TEntity> GetAll<TEntity>() where TEntity : class;

        /// <summary>
        /// Send pending commands to the database
        /// </summary>
        void Flush();
    }
}
