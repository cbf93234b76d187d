using System;

namespace Jalterex.GenericRepository
{
    /// <summary>
    /// Database transaction inside a unit of work
    /// </summary>
    public interface ITransaction : IDisposable
    {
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
