using System;

namespace Jalterex.GenericRepository
{
    /// <summary>
    /// Creates units of work
    /// </summary>
    public interface IUnitOfWorkFactory : IDisposable
    {
        /// <summary>
        /// Begin a new unit of work
        /// </summary>
        IUnitOfWork BeginUnitOfWork();

        /// <summary>
        /// End the given unit of work
        /// </summary>
        void EndUnitOfWork(IUnitOfWork unitOfWork);
    }
}
