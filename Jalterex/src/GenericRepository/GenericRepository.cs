/*
 * Forwards each insert, update, delete and lookup to the IUnitOfWork it was given, passing the
 * entity type (and the key type for GetById) as generic arguments.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.GenericRepository
{
    public class GenericRepository<TEntity, TPrimaryKey> : IGenericRepository<TEntity, TPrimaryKey>
        where TEntity : class
    {    
        public GenericRepository(IUnitOfWork unitOfWork)
        {
            // A null unit of work is rejected here, so the forwarding methods can use UnitOfWork
            // without checking.
            if (unitOfWork == null)
                throw new ArgumentNullException("unitOfWork");
            UnitOfWork = unitOfWork;
        }
        protected IUnitOfWork UnitOfWork { get; set; }
        public void Insert(TEntity entity)
        {
            UnitOfWork.Insert<TEntity>(entity);
        }

        public void Update(TEntity entity)
        {
            UnitOfWork.Update<TEntity>(entity);
        }
        public void Delete(TEntity entity)
        {
            UnitOfWork.Delete<TEntity>(entity);
        }
        public TEntity GetById(TPrimaryKey pk)
        {
            return UnitOfWork.GetById<TEntity, TPrimaryKey>(pk);
        }
        public IEnumerable<TEntity> GetAll()
        {
            return UnitOfWork.GetAll<TEntity>();
        }
    }
}
