using System;
using System.Data.SqlClient;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Shared.BusinessLayer.DAL
{
    /// <summary>
    /// An open SQL Server connection, with a transaction when made by CreateTransactionContext.
    /// The connection string is the entry named CONNECTION_STRING_NAME in ConnectionStrings.config.
    /// A transaction context is the ambient CurrentContext until it is disposed: every DbObject and
    /// DbObjectCollection call made meanwhile runs on its connection and inside its transaction.
    /// The ambient context is kept by StaticProxy.ContextManager when one is set and takes it (per
    /// request), otherwise per thread. Disposing closes the connection; a transaction neither
    /// committed nor rolled back by then is rolled back.
    /// </summary>
    public class DatabaseAccessContext : IDisposable
    {
        /// <summary>
        /// Name of the ConnectionStrings.config entry the contexts connect with.
        /// </summary>
        public const string CONNECTION_STRING_NAME = "Default";

        [ThreadStatic]
        private static DatabaseAccessContext threadContext;

        /// <summary>
        /// The context that was current when this one became current; restored on Dispose.
        /// </summary>
        private DatabaseAccessContext previousContext;
        private bool isAmbient;
        private bool disposed;

        /// <summary>
        /// Opens a connection without a transaction; it does not become the current context.
        /// </summary>
        public DatabaseAccessContext()
            : this(ShConfigurationManager.Instance.ConnectionStrings.GetByName(CONNECTION_STRING_NAME))
        {
        }

        protected DatabaseAccessContext(string connectionString)
        {
            this.Connection = new SqlConnection(connectionString);
            this.Connection.Open();
        }

        public SqlConnection Connection { get; private set; }

        /// <summary>
        /// The open transaction, null when the context has none.
        /// </summary>
        public SqlTransaction Transaction { get; protected set; }

        /// <summary>
        /// The ambient context, or null when none is open.
        /// </summary>
        public static DatabaseAccessContext CurrentContext
        {
            get { return StaticProxy.ContextManager?.GetDatabaseContext() ?? threadContext; }
        }

        /// <summary>
        /// Opens a context with a transaction and makes it the current context until it is
        /// disposed. The caller commits through Transaction.Commit().
        /// </summary>
        public static DatabaseAccessContext CreateTransactionContext()
        {
            var context = new DatabaseAccessContext();
            context.Transaction = context.Connection.BeginTransaction();
            context.previousContext = CurrentContext;
            SetCurrentContext(context);
            context.isAmbient = true;
            return context;
        }

        private static void SetCurrentContext(DatabaseAccessContext context)
        {
            if (StaticProxy.ContextManager == null || !StaticProxy.ContextManager.UpdateDatabaseContext(context))
            {
                threadContext = context;
            }
        }

        public virtual void Dispose()
        {
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
            if (this.isAmbient && CurrentContext == this)
            {
                SetCurrentContext(this.previousContext);
            }
            this.Transaction?.Dispose();
            this.Connection.Dispose();
        }
    }
}
