/*
 * Loads rows for a collection of DynamicDbObject items by running a stored procedure whose name is
 * built from a table name and a load method, sending paging and ordering inputs and reading back a
 * total row count. Load, LoadAsync and ExposeReader either reuse the database context already
 * registered for a transaction id or open their own and dispose it afterwards, then call an inner
 * helper that builds the command through SetParameters. The collection adds nothing to itself
 * while loading: each row goes to Loaded subscribers, or the whole open reader goes once to
 * ReaderOpened subscribers. ConnectionString must be set before any load call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace VelneNix.Shared.BusinessLayer.DAL.Base
{
    /// <summary>
    /// Items are kept unique by UniqueId through Add and looked up by that id, while the paging and
    /// ordering properties must be set before a load because SetParameters reads them when the
    /// command is built.
    /// </summary>
    public abstract class DynamicDbObjectCollection<T> : ICollection<T>, Interfaces.IDbCount where T : DynamicDbObject
    {
        public delegate void ObjectLoaded(object sender, ObjectChangeArguments args);

        public delegate void ObjectUpdated(object sender, ObjectChangeArguments args);

        public delegate void ObjectDeleted(object sender, ObjectChangeArguments args);

        public event ObjectLoaded Loaded;
        /// <summary>
        /// Uses the ObjectLoaded delegate but is raised at most once per ExposeReader call, with
        /// the reader still before its first row.
        /// </summary>
        public event ObjectLoaded ReaderOpened;
        public event ObjectUpdated Updated;
        public event ObjectUpdated Deleted;

        /// <summary>
        /// Placeholder 0 is the table name and 1 the load method, so a table "Customer" with the
        /// default method gives "Customer_GetAll".
        /// </summary>
        private const string LOAD_COMMAND_FORMAT = @"{0}_Get{1}";

        private const string PARAM_PAGENUMBER = "PageNumber";
        private const string PARAM_ROWS_PER_PAGE = "RowsPerPage";
        private const string PARAM_ORDER_BY = "OrderBy";
        private const string PARAM_ORDER_DIRECTION = "OrderDirection";
        /// <summary>
        /// Sent as an output parameter; the procedure's value ends up in rowCount after each load.
        /// </summary>
        private const string PARAM_ROW_COUNT = "RowCount";

        private readonly List<T> items = new List<T>();
        /// <summary>
        /// May be null or empty; SetParameters then sends only the paging and ordering parameters.
        /// </summary>
        private readonly KeyValuePair<string, object>[] methodParams;

        private string loadMethod = "All";
        private int pageNumber = 1;
        /// <summary>
        /// -1 is the default and the lowest value the setter accepts; how it is read is up to the
        /// stored procedure.
        /// </summary>
        private int rowsPerPage = -1;
        /// <summary>
        /// Written only from the output parameter after a load, and also sent as that parameter's
        /// starting value.
        /// </summary>
        private int rowCount;
        private string orderBy;
        private DbObject.OrderByDirection orderDirection = DbObject.OrderByDirection.Ascending;

        /// <summary>
        /// Keeps the default load method "All".
        /// </summary>
        public DynamicDbObjectCollection(params KeyValuePair<string, object>[] methodParams)
        {
            this.methodParams = methodParams;
        }

        public DynamicDbObjectCollection(string loadMethod, params KeyValuePair<string, object>[] methodParams)
        {
            this.loadMethod = loadMethod;
            this.methodParams = methodParams;
        }

        internal List<T> Items
        {
            get
            {
                return items;
            }
        }

        protected string LoadMethod
        {
            get
            {
                return loadMethod;
            }
            set
            {
                loadMethod = value;
            }
        }

        /// <summary>
        /// SetParameters reads this property rather than the field, so a subclass override changes
        /// which extra parameters are sent.
        /// </summary>
        protected virtual KeyValuePair<string, object>[] MethodParams
        {
            get
            {
                return methodParams;
            }
        }

        public string OrderBy
        {
            get
            {
                return orderBy;
            }
            set
            {
                orderBy = value;
            }
        }

        public DbObject.OrderByDirection OrderDirection
        {
            get
            {
                return orderDirection;
            }
            set
            {
                orderDirection = value;
            }
        }

        public int PageNumber
        {
            get
            {
                return pageNumber;
            }
            set
            {
                // 0 or any negative value throws, so paging always starts at 1.
                if (value < 1)
                {
                    throw new Exception("PageNumber can't be less than 1!");
                }

                pageNumber = value;
            }
        }

        public int RowsPerPage
        {
            get
            {
                return rowsPerPage;
            }
            set
            {
                // -1 and above pass; -2 or lower throws.
                if (value < -1)
                {
                    throw new Exception("RowsPerPage can't be less than 0!");
                }

                rowsPerPage = value;
            }
        }

        public int RowCount
        {
            get
            {
                return rowCount;
            }
        }

        public string ConnectionString
        {
            get;
            set;
        }

        #region ICollection<T> Members

        /// <summary>
        /// An item whose UniqueId is already present is silently ignored, leaving the existing
        /// entry in place.
        /// </summary>
        public void Add(T item)
        {
            if (!Contains(item))
            {
                items.Add(item);
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public bool Contains(T item)
        {
            // Matches by UniqueId, not by reference, so a different instance with the same id
            // counts as contained; a null item throws when its UniqueId is read.
            return items.Exists(delegate (T listItem) { return listItem.UniqueId == item.UniqueId; });
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(T item)
        {
            bool result = false;

            if (Contains(item))
            {
                // Removes the first entry with the same UniqueId, which may be a different
                // instance from the argument.
                int index = GetIndex(item.UniqueId);
                items.RemoveAt(index);
                result = true;
            }

            return result;
        }

        #endregion

        #region IEnumerable<T> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new DynamicBusinessObjectEnumerator<T>(this);
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            return new DynamicBusinessObjectEnumerator<T>(this);
        }

        #endregion    

        #region Methods

        public virtual bool Load(string tableName, Guid transactionId)
        {
            CheckConnection();

            bool result = false;

            // With a context registered for this transaction id, the command joins that connection
            // and transaction and the context is left open; otherwise a new context is created and
            // disposed once the load ends.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (DynamicDatabaseAccessContext db = new DynamicDatabaseAccessContext(ConnectionString, transactionId))
                {
                    result = InnerLoad(tableName, db);
                }
            }
            else
            {
                result = InnerLoad(tableName, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }

            return result;
        }

        /// <summary>
        /// Same context choice as Load, but executes and reads asynchronously.
        /// </summary>
        public virtual async Task<bool> LoadAsync(string tableName, Guid transactionId)
        {
            CheckConnection();

            bool result = false;
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (DynamicDatabaseAccessContext db = new DynamicDatabaseAccessContext(ConnectionString, transactionId))
                {
                    result = await InnerLoadAsync(tableName, db);
                }
            }
            else
            {
                result = await InnerLoadAsync(tableName, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }

            return result;
        }

        /// <summary>
        /// Same context choice as Load, but hands the open reader to ReaderOpened instead of
        /// raising an event per row.
        /// </summary>
        public virtual bool ExposeReader(string tableName, Guid transactionId)
        {
            CheckConnection();

            bool result = false;

            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (DynamicDatabaseAccessContext db = new DynamicDatabaseAccessContext(ConnectionString, transactionId))
                {
                    result = InnerExpose(tableName, db);
                }
            }
            else
            {
                result = InnerExpose(tableName, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }

            return result;
        }

        #endregion

        #region Helpers

        private bool InnerLoad(string tableName, DynamicDatabaseAccessContext db)
        {
            bool result = false;
            string query = string.Format(LOAD_COMMAND_FORMAT, tableName, LoadMethod);

            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = query,
                Transaction = db.Transaction
            })
            {
                SetParameters(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Returns true only when at least one row came back; an empty result returns
                    // false while still reading the row count.
                    if (reader.HasRows)
                    {
                        result = true;

                        while (reader.Read())
                        {
                            // Each call gets the same reader placed on the current row, so
                            // handlers must read values during the call because the next Read
                            // moves it on.
                            if (Loaded != null)
                                Loaded(this, new ObjectChangeArguments(result, reader));
                        }
                    }
                }

                // Read after the reader is disposed, since SqlClient fills output parameters only
                // once the reader is closed; if the procedure leaves it as DBNull the cast to int
                // throws.
                rowCount = (int)command.Parameters[PARAM_ROW_COUNT].Value;
            }

            return result;
        }

        private async Task<bool> InnerLoadAsync(string tableName, DynamicDatabaseAccessContext db)
        {
            bool isSuccess = false;
            string query = string.Format(LOAD_COMMAND_FORMAT, tableName, LoadMethod);

            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = query,
                Transaction = db.Transaction
            })
            {
                SetParameters(command);

                using (SqlDataReader reader = await command.ExecuteReaderAsync())
                {
                    if (reader.HasRows)
                    {
                        isSuccess = true;

                        // No event subscribers means rows are still read through to the end, only
                        // to reach the row count.
                        while (await reader.ReadAsync())
                        {
                            if (Loaded != null)
                                Loaded(this, new ObjectChangeArguments(isSuccess, reader));
                        }
                    }
                }

                rowCount = (int)command.Parameters[PARAM_ROW_COUNT].Value;
            }

            return isSuccess;
        }

        private bool InnerExpose(string tableName, DynamicDatabaseAccessContext db)
        {
            bool result = false;
            string query = string.Format(LOAD_COMMAND_FORMAT, tableName, LoadMethod);

            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = query,
                Transaction = db.Transaction
            })
            {
                SetParameters(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        result = true;

                        // The handler gets the reader before any Read and must do all iteration
                        // itself; the reader is disposed as soon as the handler returns.
                        if (this.ReaderOpened != null)
                            this.ReaderOpened(this, new ObjectChangeArguments(result, reader));
                    }
                }

                rowCount = (int)command.Parameters[PARAM_ROW_COUNT].Value;
            }

            return result;
        }

        private void SetParameters(SqlCommand command)
        {
            command.Parameters.AddWithValue(PARAM_PAGENUMBER, PageNumber);
            command.Parameters.AddWithValue(PARAM_ROWS_PER_PAGE, RowsPerPage);
            // The requested order column is passed through DbObject.ConvertToOrderByColumn with
            // the element type before it is sent.
            command.Parameters.AddWithValue(PARAM_ORDER_BY, DbObject.ConvertToOrderByColumn(typeof(T), OrderBy));
            command.Parameters.AddWithValue(PARAM_ORDER_DIRECTION, OrderDirection);
            command.Parameters.AddWithValue(PARAM_ROW_COUNT, rowCount);
            // Marked as output after being added, so the current rowCount is the initial value the
            // procedure sees.
            command.Parameters[PARAM_ROW_COUNT].Direction = ParameterDirection.Output;

            if (MethodParams != null)
            {
                foreach (KeyValuePair<string, object> methodParam in MethodParams)
                {
                    // Null values are swapped for DBNull.Value because a SqlParameter whose Value
                    // is null is not sent to the procedure at all.
                    SqlParameter param = new SqlParameter(methodParam.Key, methodParam.Value != null ? methodParam.Value : DBNull.Value);
                    param.Direction = ParameterDirection.Input;
                    command.Parameters.Add(param);
                }
            }
        }

        #endregion

        /// <summary>
        /// The setter replaces the entry at that position without the UniqueId check that Add
        /// performs, so it can introduce duplicates.
        /// </summary>
        public virtual T this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        /// <summary>
        /// Returns null when no item has that UniqueId; with duplicates, the first match wins.
        /// </summary>
        public virtual T this[string uniqueId] => items.Find(m => m.UniqueId == uniqueId);

        #region Private Methods

        /// <summary>
        /// Returns -1 when absent; Remove calls it only after Contains has confirmed a match.
        /// </summary>
        private int GetIndex(string uniqueId)
        {
            return Items.FindIndex(m => m.UniqueId == uniqueId);
        }

        private void CheckConnection()
        {
            // Both null and empty strings are rejected before any context is opened.
            if (string.IsNullOrEmpty(ConnectionString))
            {
                throw new Exception("Connection string not set!!!");
            }
        }

        #endregion
    }
}
