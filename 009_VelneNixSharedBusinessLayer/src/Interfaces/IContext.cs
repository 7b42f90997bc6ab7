/*
 * Holds the current database context and its dynamic counterpart, each with get, set and an update
 * that reports success, plus removal of the plain one and access to the current user.
 */
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IContext
    {
        DatabaseAccessContext GetDatabaseContext();
        bool UpdateDatabaseContext(DatabaseAccessContext value);
        void SetDatabaseContext(DatabaseAccessContext value);
        void RemoveDatabaseContext();

        DynamicDatabaseAccessContext GetDynamicDatabaseContext();
        void SetDynamicDatabaseContext(DynamicDatabaseAccessContext value);
        bool UpdateDynamicDatabaseContext(DynamicDatabaseAccessContext value);

        IUser GetCurrentUser();
    }
}
