using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer.DAL.Base
{
    /// <summary>
    /// Base for collections filled from stored procedures named "{table}_Get{method}"; rows are
    /// turned into objects by Loaded handlers, and membership is keyed by UniqueId.
    /// </summary>
    public abstract class DbObjectCollection<T> : ICollection<T>, IDbCount where T : DbObject
    {
        private const string LOAD_COMMAND_FORMAT = "{0}_Get{1}";
        private const string PARAM_PAGENUMBER = "PageNumber";
        private const string PARAM_ROWS_PER_PAGE = "RowsPerPage";
        private const string PARAM_ORDER_BY = "OrderBy";
        private const string PARAM_ORDER_DIRECTION = "OrderDirection";
        private const string PARAM_ROW_COUNT = "RowCount";
        private readonly List<T> items = new List<T>();
        /// <summary>
        /// Stays null when the parameterless constructor is used; SetParameters checks for this.
        /// </summary>
        private readonly KeyValuePair<string, object>[] methodParams;
        /// <summary>
        /// Default suffix for the procedure name, giving "{table}_GetAll".
        /// </summary>
        private string loadMethod = "All";
        private int pageNumber = 1;
        private int rowCount;
        /// <summary>
        /// -1 means no paging: the procedure is asked for every row.
        /// </summary>
        private int rowsPerPage = -1;

        private string orderBy;
        private DbObject.OrderByDirection orderDirection = DbObject.OrderByDirection.Ascending;

        #region Constructors
        public DbObjectCollection() { }

        /// <summary>
        /// Keeps the default "All" load method and only adds extra procedure parameters.
        /// </summary>
        public DbObjectCollection(params KeyValuePair<string, object>[] methodParams)
        {
            this.methodParams = methodParams;
        }

        /// <summary>
        /// The load method replaces "All" in the procedure name, e.g. "Search" gives
        /// "{table}_GetSearch".
        /// </summary>
        public DbObjectCollection(string loadMethod, params KeyValuePair<string, object>[] methodParams)
        {
            this.loadMethod = loadMethod;
            this.methodParams = methodParams;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Returns the backing list itself, so changes made through it bypass the duplicate check
        /// in Add.
        /// </summary>
        internal List<T> Items
        {
            get { return items; }
        }
        protected string LoadMethod
        {
            get { return loadMethod; }
            set { loadMethod = value; }
        }
        protected virtual KeyValuePair<string, object>[] MethodParams
        {
            get { return methodParams; }
        }
        /// <summary>
        /// Gets/Sets OrderBy
        /// </summary>
        public string OrderBy
        {
            get => orderBy;
            set => orderBy = value;
        }

        /// <summary>
        /// Gets/Sets OrderDirection (default Ascending)
        /// </summary>
        public DbObject.OrderByDirection OrderDirection

        {
            get => orderDirection;
            set => orderDirection = value;
        }

        /// <summary>
        /// Gets/Sets the page number (default 1)
        /// </summary>
        public int PageNumber
        {
            get => pageNumber;
            set
            {
                if (value < 1)
                    throw new Exception("PageNumber can't be less than 1!");

                pageNumber = value;
            }
        }

        /// <summary>
        /// Gets/sets the number of rows per page to retrieve if paging is used (default -1 no paging)
        /// </summary>
        public int RowsPerPage
        {
            get => rowsPerPage;
            set
            {
                if (value < -1)
                    throw new Exception("RowsPerPage can't be less than 0!");

                rowsPerPage = value;
            }
        }

        /// <summary>
        /// Gets the row count after a load if RowsPerPage > 0
        /// </summary>
        public int RowCount => rowCount;

        #endregion
        #region Collection Members
        /// <summary>
        /// Returns -1 when no item has the given UniqueId.
        /// </summary>
        private int GetIndex(string uniqueId) => Items.FindIndex(listItem => listItem.UniqueId == uniqueId);
        /// <summary>
        /// Adds the object to the collection
        /// </summary>
        /// <param name="item"></param>
        public void Add(T item)
        {
            // Contains compares by UniqueId, so a second object with the same UniqueId is silently
            // ignored rather than added.
            if (!Items.Contains(item))
                items.Add(item);
        }
        /// <summary>
        /// Clears the collection
        /// </summary>
        public void Clear() => Items.Clear();

        /// <summary>
        /// Returns true if the collection contains the object
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(T item) => items.Exists(listItem => listItem.UniqueId == item.UniqueId);

        /// <summary>
        /// Copies the collection to an array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

        /// <summary>
        /// Number of items currently in the collection
        /// </summary>
        public int Count => items.Count;

        /// <summary>
        /// IsReadOnly
        /// </summary>
        public bool IsReadOnly => throw new NotImplementedException();

        /// <summary>
        /// Removes an object from the collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(T item)
        {
            var removed = false;

            if (Contains(item))
            {
                // Removal is by UniqueId, not by reference, so a different instance with the same
                // id removes the stored one; only the first match is removed.
                var removeAt = GetIndex(item.UniqueId);

                items.RemoveAt(removeAt);
                removed = true;
            }

            return removed;
        }
        #endregion
        #region Enumerator
        IEnumerator IEnumerable.GetEnumerator() => new BusinessObjectEnumerator<T>(this);

        /// <summary>
        /// Gets the enumerator
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator<T> GetEnumerator() => new BusinessObjectEnumerator<T>(this);
        #endregion
        #region Events

        /// <summary>
        /// Fires after a load on a data row (to transform the row to an object)
        /// </summary>
        public event ObjectLoaded Loaded;

        /// <summary>
        /// Fires after a reader has been opened
        /// </summary>
        public event ObjectLoaded ReaderOpened;

        /// <summary>
        /// External event which fires when a property has been changed but the object's not been saved
        /// </summary>
        public event ObjectUpdated Updated;

        /// <summary>
        /// Fires after an object in the collection has been deleted
        /// </summary>
        public event ObjectUpdated Deleted;

        /// <summary>
        /// Loads the collection using a stored procedure and the Load method using the current db connection or creates one if none exists
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public virtual bool Load(string tableName)
        {
            var isSuccess = false;

            // With no ambient context a new one is opened for this single load and disposed
            // afterwards; otherwise the shared connection and its transaction are reused and left
            // open.
            if (DatabaseAccessContext.CurrentContext == null)
                using (var db = new DatabaseAccessContext())
                    isSuccess = InnerLoad(tableName, db);
            else
                isSuccess = InnerLoad(tableName, DatabaseAccessContext.CurrentContext);

            return isSuccess;
        }

        /// <summary>
        /// Loads the collection using a stored procedure and the Load method using the current db connection or creates one if none exists asynchronously
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public virtual async Task<bool> LoadAsync(string tableName, CancellationToken cancellationToken)
        {
            bool isSuccess = false;

            // Only the path that creates its own context runs asynchronously; with an ambient
            // context the load runs synchronously on the shared connection.
            if (DatabaseAccessContext.CurrentContext == null)
                using (var db = new DatabaseAccessContext())
                    isSuccess = await InnerLoadAsync(tableName, db, cancellationToken);
            else
                isSuccess = InnerLoad(tableName, DatabaseAccessContext.CurrentContext);

            return isSuccess;
        }

        /// <summary>
        /// Exposes the collection data reader
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public virtual bool ExposeReader(string tableName)
        {
            var isSuccess = false;
            // Uses the same context rule as Load: a temporary context only when none is current.
            if (DatabaseAccessContext.CurrentContext == null)
                using (var db = new DatabaseAccessContext())
                    isSuccess = InnerExpose(tableName, db);
            else
                isSuccess = InnerExpose(tableName, DatabaseAccessContext.CurrentContext);

            return isSuccess;
        }

        /// <summary>
        /// Executes the load method
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="db"></param>
        private bool InnerLoad(string tableName, DatabaseAccessContext db)
        {
            var isSuccess = false;
            // The procedure name is built as "{tableName}_Get{LoadMethod}", so table "Order" with
            // the default load method "All" calls "Order_GetAll".
            var methodName = string.Format(LOAD_COMMAND_FORMAT, tableName, LoadMethod);

            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = methodName,
                Transaction = db.Transaction
            })
            {
                SetParameters(command);

                var counter = 0;
                // The reader keeps the connection busy until disposed, so Loaded handlers run
                // while it is open and must not issue other commands on the same connection.
                using (var reader = command.ExecuteReader())
                {
                    // An empty result leaves isSuccess false and Loaded is never raised, so
                    // callers cannot tell "no rows" from a load that did nothing.
                    if (reader.HasRows)
                    {
                        isSuccess = true;
                        while (reader.Read())
                        {
                            counter++;
                            // Each handler gets the live reader positioned on the current row; it
                            // has to copy the values before returning, because the next Read moves
                            // the reader on.
                            Loaded?.Invoke(this, new ObjectChangeArguments(isSuccess, reader));
                        }
                    }
                }

                // Output parameters are filled only once the reader is closed, so RowCount must be
                // read after the reader's using block and not inside it.
                rowCount = (int)command.Parameters[PARAM_ROW_COUNT].Value;
            }

            return isSuccess;
        }

        /// <summary>
        /// Executes the load method asynchronously
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="db"></param>
        /// <param name="cancellationToken"></param>
        private async Task<bool> InnerLoadAsync(string tableName, DatabaseAccessContext db, CancellationToken cancellationToken)
        {
            var isSuccess = false;
            try
            {
                var methodName = string.Format(LOAD_COMMAND_FORMAT, tableName, LoadMethod);

                using (var command = new SqlCommand
                {
                    Connection = db.Connection,
                    CommandType = CommandType.StoredProcedure,
                    CommandText = methodName,
                    Transaction = db.Transaction
                })
                {
                    SetParameters(command);

                    var counter = 0;
                    using (var reader = await command.ExecuteReaderAsync(cancellationToken))
                    {
                        if (reader.HasRows)
                        {
                            isSuccess = true;

                            while (await reader.ReadAsync(cancellationToken))
                            {
                                counter++;
                                Loaded?.Invoke(this, new ObjectChangeArguments(isSuccess, reader));
                            }
                        }
                    }

                    // After cancellation the output parameter may never have been set, so the row
                    // count is reset to 0 instead of being read.
                    if (!cancellationToken.IsCancellationRequested)
                        rowCount = (int)command.Parameters[PARAM_ROW_COUNT].Value;
                    else
                        rowCount = 0;
                }

            }
            catch
            { throw; }
            return isSuccess;
        }

        /// <summary>
        /// Exposes the data reader
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="db"></param>
        private bool InnerExpose(string tableName, DatabaseAccessContext db)
        {
            var isSuccess = false;
            var methodName = string.Format(LOAD_COMMAND_FORMAT, tableName, LoadMethod);

            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = methodName,
                Transaction = db.Transaction
            })
            {
                SetParameters(command);

                using (var reader = command.ExecuteReader())
                {
                    if (reader.HasRows)
                        isSuccess = true;

                    // The handler receives the reader before any Read call and it is disposed as
                    // soon as the handler returns, so all reading must happen inside the handler.
                    ReaderOpened?.Invoke(this, new ObjectChangeArguments(isSuccess, reader));
                }

                // As in InnerLoad, the output value is only available after the reader has been
                // closed.
                rowCount = (int)command.Parameters[PARAM_ROW_COUNT].Value;
            }

            return isSuccess;
        }

        private void SetParameters(SqlCommand command)
        {
            //default params
            command.Parameters.AddWithValue(PARAM_PAGENUMBER, PageNumber);
            command.Parameters.AddWithValue(PARAM_ROWS_PER_PAGE, RowsPerPage);
            // The sort property name is mapped to a column for T before it is sent to the
            // procedure.
            command.Parameters.AddWithValue(PARAM_ORDER_BY, DbObject.ConvertToOrderByColumn(typeof(T), OrderBy));
            command.Parameters.AddWithValue(PARAM_ORDER_DIRECTION, OrderDirection);
            // RowCount is sent as an output parameter; the procedure is expected to set it, and
            // the current value is only what goes in.
            command.Parameters.AddWithValue(PARAM_ROW_COUNT, rowCount);
            command.Parameters[PARAM_ROW_COUNT].Direction = ParameterDirection.Output;

            // Extra parameters from the constructor are added after the five paging parameters, so
            // their names must not clash with PageNumber, RowsPerPage, OrderBy, OrderDirection or
            // RowCount.
            if (MethodParams != null)
            {
                // A null value becomes DBNull.Value because ADO.NET does not send a parameter
                // whose value is null, so the procedure would report it as missing.
                foreach (var methodParam in MethodParams)
                    command.Parameters.Add(new SqlParameter(methodParam.Key, methodParam.Value != null ? methodParam.Value : DBNull.Value) { Direction = ParameterDirection.Input });
            }
        }

        #endregion
        #region Objects
        /// <summary>
        /// Returns the object at a specified location in the collection
        /// </summary>
        public virtual T this[int index]
        {
            // The setter replaces the item without any UniqueId duplicate check.
            get { return items[index]; }
            set { items[index] = value; }
        }

        /// <summary>
        /// Gets the object by UniqueId
        /// </summary>
        public virtual T this[string uniqueId] => items.Find(listItem => listItem.UniqueId == uniqueId);

        #endregion
        #region Delegates

        public delegate void ObjectDeleted(object sender, ObjectChangeArguments args);

        public delegate void ObjectLoaded(object sender, ObjectChangeArguments args);

        public delegate void ObjectUpdated(object sender, ObjectChangeArguments args);

        #endregion
    }
}
