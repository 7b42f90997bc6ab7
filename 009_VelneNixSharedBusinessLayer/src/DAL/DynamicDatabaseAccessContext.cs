using System;
using System.Collections.Concurrent;

namespace VelneNix.Shared.BusinessLayer.DAL
{
    /// <summary>
    /// A DatabaseAccessContext on an explicit connection string, registered under a transaction
    /// Guid while it is open: DynamicDbObject and its collections called with that Guid meanwhile
    /// run on this context's connection (GetCurrentContext) instead of opening their own.
    /// </summary>
    public class DynamicDatabaseAccessContext : DatabaseAccessContext
    {
        private static readonly ConcurrentDictionary<Guid, DynamicDatabaseAccessContext> contexts =
            new ConcurrentDictionary<Guid, DynamicDatabaseAccessContext>();

        private readonly bool registered;

        public DynamicDatabaseAccessContext(string connectionString, Guid transactionId)
            : base(connectionString)
        {
            this.TransactionId = transactionId;
            this.registered = contexts.TryAdd(transactionId, this);
        }

        public Guid TransactionId { get; private set; }

        /// <summary>
        /// The open context registered under transactionId, or null.
        /// </summary>
        public static DynamicDatabaseAccessContext GetCurrentContext(Guid transactionId)
        {
            DynamicDatabaseAccessContext context;
            return contexts.TryGetValue(transactionId, out context) ? context : null;
        }

        public override void Dispose()
        {
            if (this.registered)
            {
                DynamicDatabaseAccessContext removed;
                contexts.TryRemove(this.TransactionId, out removed);
            }
            base.Dispose();
        }
    }
}
