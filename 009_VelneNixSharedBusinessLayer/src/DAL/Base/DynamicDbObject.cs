/*
 * Maps an object's reflected fields onto SQL Server stored-procedure calls for load, insert,
 * update and delete, naming each procedure after a table as Table_Get, Table_Insert, Table_Update
 * or Table_Delete. Each public or internal entry point either reuses the
 * DynamicDatabaseAccessContext already registered for a transaction id or opens one for that call
 * alone and disposes it afterwards. Private workers bind one parameter per FieldIdentifier, named
 * from the field's ColumnAttribute and valued from the field on this instance, then run the
 * procedure. Results return through events: Loaded hands its handlers a reader placed on the first
 * row, and Created, Updated and Deleted report the outcome once the rows-affected count is known.
 * Each operation comes as a blocking method and an async twin that follow the same steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer.Comparers;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Shared.BusinessLayer.DAL.Base
{
    /// <summary>
    /// Base for entities whose fields are both the source of every procedure parameter and, for
    /// insert keys, the target of values the database returns. Subclasses supply UniqueId and the
    /// FieldIdentifier lists that say which fields are keys and which are columns. Loaded data is
    /// not copied into fields here; only Loaded handlers see the reader.
    /// </summary>
    public abstract class DynamicDbObject : IUniqueEntity
    {
        /// <summary>
        /// Handler for the object created notification.
        /// </summary>
        /// <param name="sender">Object that raised the notification.</param>
        /// <param name="args">Change arguments.</param>
        public delegate void ObjectCreated(Object sender, ObjectChangeArguments args);
        /// <summary>
        /// Handler for the object deleted notification.
        /// </summary>
        /// <param name="sender">Object that raised the notification.</param>
        /// <param name="args">Change arguments.</param>
        public delegate void ObjectDeleted(Object sender, ObjectChangeArguments args);
        /// <summary>
        /// Handler for the object loaded notification.
        /// </summary>
        /// <param name="sender">Object that raised the notification.</param>
        /// <param name="args">Change arguments.</param>
        public delegate void ObjectLoaded(Object sender, ObjectChangeArguments args);
        /// <summary>
        /// Handler for the object updated notification.
        /// </summary>
        /// <param name="sender">Object that raised the notification.</param>
        /// <param name="args">Change arguments.</param>
        public delegate void ObjectUpdated(Object sender, ObjectChangeArguments args);
        /// <summary>
        /// Event that is triggers when objects of this type are loaded.
        /// </summary>
        public event ObjectLoaded Loaded = null;
        /// <summary>
        /// Event that is triggered when the object was stored to database successfully.
        /// </summary>
        public event ObjectUpdated Created = null;
        /// <summary>
        /// Event that is triggered when the object was updated successfully.
        /// </summary>
        public event ObjectUpdated Updated = null;
        /// <summary>
        /// Event that is triggered when the object was deleted successfully.
        /// </summary>
        public event ObjectUpdated Deleted = null;
        /// <summary>
        /// Format expected in Stored Procedures parameter names.
        /// </summary>
        private const String PARAM_FORMAT_PREFIX = "@{0}";
        /// <summary>
        /// Format expected in Stored Procedures names used to load data.
        /// </summary>
        private const String LOAD_COMMAND_FORMAT = "{0}_Get";
        /// <summary>
        /// Format expected in Stored Procedures names used to insert data.
        /// </summary>
        private const String INSERT_COMMAND_FORMAT = "{0}_Insert";
        /// <summary>
        /// Format expected in Stored Procedures names used to update data.
        /// </summary>
        private const String UPDATE_COMMAND_FORMAT = "{0}_Update";
        /// <summary>
        /// Format expected in Stored Procedures names used to delete data.
        /// </summary>
        private const String DELETE_COMMAND_FORMAT = "{0}_Delete";
        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Gets this object's unique identifier.
        /// </summary>
        public abstract string UniqueId { get; }
        /// <summary>
        /// Deletes an object from the database.
        /// </summary>
        /// <returns><c>TRUE</c> when any row was deleted, <c>FALSE</c> otherwise.</returns>
        public virtual Boolean Delete(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // Holds the count returned by ExecuteNonQuery. It stays 0 only until the worker
            // returns, because an exception from the worker leaves this method before the event is
            // raised.
            var deleteResult = 0;
            // A context already registered under transactionId belongs to its owner and is reused
            // without being disposed here, so the delete joins that work. Otherwise a context is
            // created for this call only.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                // The using block disposes this call's own context before Deleted is raised, so
                // handlers run after the connection opened here has been released.
                using (var databaseContext = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    // Only keyFields are bound as parameters of Table_Delete. Each key field must
                    // already hold the value that identifies the row.
                    deleteResult = this.InternalDelete(tableName, keyFields, databaseContext);
                }
            }
            else
            {
                // The context is looked up a second time here and handed to the worker as is; its
                // connection and transaction are read from it inside the worker.
                deleteResult = this.InternalDelete(tableName, keyFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // Deleted is raised even when no row was affected. Exists tells the handlers whether
            // the row is still there, so it is false after a delete.
            if (this.Deleted != null) this.Deleted(this, new ObjectChangeArguments(deleteResult <= 0));
            // A positive count means at least one row was removed. A procedure that sets NOCOUNT
            // ON makes ExecuteNonQuery report -1, and that reads as false here even if rows were
            // deleted.
            return deleteResult > 0;
        }

        /// <summary>
        /// Async twin of Delete with the same context choice, event argument and return rule. The
        /// procedure runs through ExecuteNonQueryAsync, and Deleted is raised only after that await
        /// has completed.
        /// </summary>
        public virtual async Task<Boolean> DeleteAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            var deleteResult = 0;
            // Same ownership rule as the blocking version: a registered context is reused and left
            // open, and a missing one is created and disposed within this call.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var dbContext = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    deleteResult = await this.InternalDeleteAsync(tableName, keyFields, dbContext);
                }
            }
            else
            {
                deleteResult = await this.InternalDeleteAsync(tableName, keyFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // Deleted is raised whether or not a row was affected. Its flag is true when the count
            // is zero or negative, matching the blocking Delete.
            if (this.Deleted != null) this.Deleted(this, new ObjectChangeArguments(deleteResult <= 0));
            return deleteResult > 0;
        }
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        /// <returns><c>TRUE</c> when a row was loaded, <c>FALSE</c> otherwise.</returns>
        public virtual Boolean Load(string tableName, IEnumerable<FieldIdentifier> keyFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // Stays false unless the procedure returns at least one row.
            var isLoaded = false;
            // A context registered for the transaction id is reused so that the read sees that
            // transaction's uncommitted changes. Otherwise a private context is opened and then
            // disposed.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var db = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    // The result only says that a row came back. Any field assignment happens in
                    // Loaded handlers while the reader is still open, not in this method.
                    isLoaded = this.InnerLoad(tableName, keyFields, db);
                }
            }
            else
            {
                isLoaded = this.InnerLoad(tableName, keyFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // With no handlers attached, a successful load still returns true but leaves every
            // field on this object unchanged.
            return isLoaded;
        }
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        /// <returns><c>TRUE</c> when a row was loaded, <c>FALSE</c> otherwise.</returns>
        internal Boolean Load(string tableName, string getMethod, Guid transactionId, params KeyValuePair<string, object>[] args)
        {
            // This overload does not call CheckConnection before the context is chosen.
            var isLoaded = false;
            // Same context rule as the other Load: reuse the context registered under
            // transactionId, or open and dispose one here.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var db = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    // getMethod is appended to the Get procedure name, and args are bound under
                    // their keys exactly as given. The caller therefore chooses both the procedure
                    // suffix and the parameter names.
                    isLoaded = this.InnerLoad(tableName, getMethod, args, db);
                }
            }
            else
            {
                isLoaded = this.InnerLoad(tableName, getMethod, args, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            return isLoaded;
        }

        /// <summary>
        /// Async twin of the key-field Load. It checks the connection string, chooses a context the
        /// same way and awaits InnerLoadAsync, so Loaded may run on the await's continuation.
        /// </summary>
        public virtual async Task<Boolean> LoadAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // False unless the procedure returned a row.
            var isLoaded = false;
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var db = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    isLoaded = await this.InnerLoadAsync(tableName, keyFields, db);
                }
            }
            else
            {
                isLoaded = await this.InnerLoadAsync(tableName, keyFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            return isLoaded;
        }

        /// <summary>
        /// Async twin of the getMethod overload. Like that overload, it does not call
        /// CheckConnection first.
        /// </summary>
        internal async Task<Boolean> LoadAsync(string tableName, string getMethod, Guid transactionId, params KeyValuePair<string, object>[] args)
        {
            // False unless the named procedure returned a row.
            var isLoaded = false;
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var db = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    isLoaded = await this.InnerLoadAsync(tableName, getMethod, args, db);
                }
            }
            else
            {
                isLoaded = await this.InnerLoadAsync(tableName, getMethod, args, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            return isLoaded;
        }
        /// <summary>
        /// Updates an object in the database.
        /// </summary>
        /// <returns><c>TRUE</c> when object is updated, <c>FALSE</c> otherwise.</returns>
        internal virtual bool Update(string tableName, IEnumerable<FieldIdentifier> columnFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // Holds the count returned by Table_Update.
            var updateResult = 0;
            // A registered context is reused so the update joins its transaction. Otherwise a
            // context lives only for this call.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var databaseContext = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    // Only columnFields are bound. Any key that the Update procedure needs to find
                    // the row must therefore be among them.
                    updateResult = this.InternalUpdate(tableName, columnFields, databaseContext);
                }
            }
            else
            {
                updateResult = this.InternalUpdate(tableName, columnFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // Updated handlers get true only when at least one row was affected. This is the
            // opposite sense of the flag that Delete passes to Deleted.
            if (this.Updated != null) this.Updated(this, new ObjectChangeArguments(updateResult > 0));
            // A procedure that sets NOCOUNT ON reports -1, which returns false even when the row
            // changed.
            return updateResult > 0;
        }

        /// <summary>
        /// Updates an object in the database.
        /// </summary>
        /// <returns><c>TRUE</c> when object is updated, <c>FALSE</c> otherwise.</returns>
        internal virtual async Task<Boolean> UpdateAsync(string tableName, IEnumerable<FieldIdentifier> columnFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // Holds the count returned by the awaited Table_Update.
            var updateResult = 0;
            // Same context choice as Update.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var databaseContext = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    updateResult = await this.InternalUpdateAsync(tableName, columnFields, databaseContext);
                }
            }
            else
            {
                updateResult = await this.InternalUpdateAsync(tableName, columnFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // Raised after the await, with true only for a positive count.
            if (this.Updated != null) this.Updated(this, new ObjectChangeArguments(updateResult > 0));
            return updateResult > 0;
        }
        /// <summary>
        /// Stores an object in the database.
        /// </summary>
        /// <returns><c>TRUE</c> when object is stored, <c>FALSE</c> otherwise.</returns>
        internal virtual bool Save(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // Holds the count returned by Table_Insert.
            var saveResult = 0;
            // A registered context is reused so the insert joins its transaction. Otherwise a
            // context is opened and disposed around this call.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var databaseContext = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    // keyFields mark which of the columnFields are sent as InputOutput and written
                    // back afterwards. Key fields on this instance may therefore hold new values
                    // once the call returns.
                    saveResult = InternalInsert(tableName, keyFields, columnFields, databaseContext);
                }
            }
            else
            {
                saveResult = this.InternalInsert(tableName, keyFields, columnFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // Created is raised whether or not a row was inserted. Its flag is true only for a
            // positive count, and any key write-back has already happened by then.
            if (this.Created != null) this.Created(this, new ObjectChangeArguments(saveResult > 0));
            return saveResult > 0;
        }
        /// <summary>
        /// Stores an object in the database.
        /// </summary>
        /// <returns><c>TRUE</c> when object is stored, <c>FALSE</c> otherwise.</returns>
        internal virtual async Task<Boolean> SaveAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields, Guid transactionId)
        {
            //Ensures connection has been set.
            this.CheckConnection();
            // Holds the count returned by the awaited Table_Insert.
            var saveResult = 0;
            // Same context choice as Save.
            if (DynamicDatabaseAccessContext.GetCurrentContext(transactionId) == null)
            {
                using (var db = new DynamicDatabaseAccessContext(this.ConnectionString, transactionId))
                {
                    saveResult = await InternalInsertAsync(tableName, keyFields, columnFields, db);
                }
            }
            else
            {
                saveResult = await this.InternalInsertAsync(tableName, keyFields, columnFields, DynamicDatabaseAccessContext.GetCurrentContext(transactionId));
            }
            // Raised after the awaited insert and its key write-back, with true only for a
            // positive count.
            if (this.Created != null) this.Created(this, new ObjectChangeArguments(saveResult > 0));
            return saveResult > 0;
        }
        #region Private Members
        /// <summary>
        /// Guards the methods that open a context from ConnectionString.
        /// </summary>
        private void CheckConnection()
        {
            // A null or empty string fails with a plain Exception before any context is created. A
            // string made only of spaces passes this check.
            if (string.IsNullOrEmpty(this.ConnectionString))
            {
                throw new Exception("Connection string not set!!!");
            }
        }
        /// <summary>
        /// Runs Table_Get plus a suffix. For example, tableName Orders and getMethod ByCustomer
        /// give the procedure Orders_GetByCustomer.
        /// </summary>
        private bool InnerLoad(string tableName, string getMethod, KeyValuePair<string, object>[] args, DynamicDatabaseAccessContext db)
        {
            var isSuccess = false;
            var sqlCommandText = $"{String.Format(LOAD_COMMAND_FORMAT, tableName)}{getMethod}";
            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = db.Transaction
            })
            {
                // Every pair becomes one input parameter. A null value is sent as DBNull.Value, so
                // the pair still reaches the procedure.
                foreach (var parameterItem in args)
                {
                    SqlParameter param =
                        new SqlParameter(parameterItem.Key, (parameterItem.Value ?? DBNull.Value))
                        {
                            Direction = ParameterDirection.Input
                        };
                    command.Parameters.Add(param);
                }
                // Only the first row is read, and any later rows are ignored. Handlers must copy
                // what they need during the Loaded call, because the reader is disposed when this
                // block ends.
                using (var reader = command.ExecuteReader())
                {
                    // With no rows, Loaded is not raised and the method returns false.
                    if (reader.HasRows)
                    {
                        reader.Read();
                        isSuccess = true;
                        if (this.Loaded != null) this.Loaded(this, new ObjectChangeArguments(isSuccess, reader));
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Async twin of the getMethod InnerLoad. It builds the same procedure name and parameters,
        /// then reads the first row with awaited calls.
        /// </summary>
        private async Task<bool> InnerLoadAsync(string tableName, string getMethod, KeyValuePair<string, object>[] args, DynamicDatabaseAccessContext db)
        {
            var isSuccess = false;
            var sqlCommandText = $"{String.Format(LOAD_COMMAND_FORMAT, tableName)}{getMethod}";
            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = db.Transaction
            })
            {
                // Same binding as the blocking version: keys are used verbatim and null values
                // become DBNull.Value.
                foreach (var parameterItem in args)
                {
                    SqlParameter param =
                        new SqlParameter(parameterItem.Key, (parameterItem.Value ?? DBNull.Value))
                        {
                            Direction = ParameterDirection.Input
                        };
                    command.Parameters.Add(param);
                }
                // The reader stays open only for this block. Loaded handlers must finish reading
                // before it ends.
                using (var reader = await command.ExecuteReaderAsync())
                {
                    if (reader.HasRows)
                    {
                        await reader.ReadAsync();
                        isSuccess = true;
                        if (this.Loaded != null) this.Loaded(this, new ObjectChangeArguments(isSuccess, reader));
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Runs Table_Get with one input parameter per key field. The key fields must therefore be
        /// populated before loading.
        /// </summary>
        private bool InnerLoad(string tableName, IEnumerable<FieldIdentifier> keyFields, DynamicDatabaseAccessContext db)
        {
            var isLoaded = false;
            //Builds load command.
            var sqlCommandText = $"{String.Format(LOAD_COMMAND_FORMAT, tableName)}";
            //Creates stored procedures' fields.
            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = db.Transaction
            })
            {
                // The order of the parameters follows the order of keyFields.
                foreach (FieldIdentifier fieldId in keyFields)
                {
                    //Gets column's name.
                    var field = GetColumnAttribute(fieldId);
                    // GetColumnAttribute throws when the field has no ColumnAttribute, so every
                    // key field needs one.
                    string paramName = field.Name;
                    // The value is read by reflection from this instance at call time.
                    object paramValue = fieldId.Field.GetValue(this);
                    // A null field value is sent as DBNull.Value.
                    if (paramValue == null)
                    {
                        if (fieldId.Field.FieldType.GetGenericArguments().Length == 0)
                        {
                            paramValue = DBNull.Value;
                        }
                        else
                        {
                            paramValue = DBNull.Value;
                        }
                    }
                    SqlParameter param =
                        new SqlParameter(paramName, paramValue)
                        {
                            Direction = ParameterDirection.Input
                        };
                    command.Parameters.Add(param);
                }
                // Only the first row is read, and Loaded receives the reader placed on it.
                using (var reader = command.ExecuteReader())
                {
                    // No rows means false and no Loaded event.
                    if (reader.HasRows)
                    {
                        reader.Read();
                        isLoaded = true;
                        if (this.Loaded != null) this.Loaded(this, new ObjectChangeArguments(isLoaded, reader));
                    }
                }
            }
            return isLoaded;
        }

        /// <summary>
        /// Async twin of the key-field InnerLoad with the same parameter rules and first-row
        /// handling.
        /// </summary>
        private async Task<bool> InnerLoadAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, DynamicDatabaseAccessContext db)
        {
            var isSuccess = false;
            //Builds load command.
            var sqlCommandText = $"{String.Format(LOAD_COMMAND_FORMAT, tableName)}";
            //Creates stored procedures' fields.
            using (var command = new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = db.Transaction
            })
            {
                // Each key field becomes one input parameter named by its ColumnAttribute.
                foreach (FieldIdentifier fieldId in keyFields)
                {
                    //Gets column's name.
                    var field = GetColumnAttribute(fieldId);
                    string paramName = field.Name;
                    object paramValue = fieldId.Field.GetValue(this);
                    if (paramValue == null)
                    {
                        if (fieldId.Field.FieldType.GetGenericArguments().Length == 0)
                        {
                            paramValue = DBNull.Value;
                        }
                        else
                        {
                            paramValue = DBNull.Value;
                        }
                    }
                    SqlParameter param =
                        new SqlParameter(paramName, paramValue)
                        {
                            Direction = ParameterDirection.Input
                        };
                    command.Parameters.Add(param);
                }
                // The reader is disposed after this block, so Loaded handlers have to read from it
                // while the event is running.
                using (var reader = await command.ExecuteReaderAsync())
                {
                    if (reader.HasRows)
                    {
                        await reader.ReadAsync();
                        isSuccess = true;
                        if (this.Loaded != null) this.Loaded(this, new ObjectChangeArguments(isSuccess, reader));
                    }
                }
            }
            return isSuccess;
        }
        /// <summary>
        /// Runs Table_Delete with one parameter per key field and returns the affected-row count.
        /// </summary>
        private int InternalDelete(string tableName, IEnumerable<FieldIdentifier> keyFields, DynamicDatabaseAccessContext dbContext)
        {
            int result;
            var sqlCommandText = String.Format(DELETE_COMMAND_FORMAT, tableName);
            using (var command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = dbContext.Transaction ?? null
            })
            {
                foreach (var fieldId in keyFields)
                {
                    var field = GetColumnAttribute(fieldId);
                    // GetDbType runs for each key field's type. It throws when that type's name
                    // has no DbType member, so an unmappable key stops the delete before
                    // execution.
                    var param = new SqlParameter(field.Name, GetDbType(fieldId.Field.FieldType))
                    {
                        Value = fieldId.Field.GetValue(this)
                    };
                    command.Parameters.Add(param);
                }
                // The count is passed back unchanged. The caller turns it into both the event flag
                // and the result.
                result = command.ExecuteNonQuery();
            }
            return result;
        }
        /// <summary>
        /// Async twin of InternalDelete with the same parameter binding.
        /// </summary>
        private async Task<int> InternalDeleteAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, DynamicDatabaseAccessContext dbContext)
        {
            int result;
            var sqlCommandText = String.Format(DELETE_COMMAND_FORMAT, tableName);
            using (var command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = dbContext.Transaction ?? null
            })
            {
                // The same per-key binding as the blocking version, named by ColumnAttribute.
                foreach (var fieldId in keyFields)
                {
                    var field = GetColumnAttribute(fieldId);
                    var param = new SqlParameter(field.Name, GetDbType(fieldId.Field.FieldType))
                    {
                        Value = fieldId.Field.GetValue(this)
                    };
                    command.Parameters.Add(param);
                }
                result = await command.ExecuteNonQueryAsync();
            }
            return result;
        }
        /// <summary>
        /// Runs Table_Update with one parameter for every column field and returns the affected-row
        /// count.
        /// </summary>
        private int InternalUpdate(string tableName, IEnumerable<FieldIdentifier> fields, DynamicDatabaseAccessContext databaseContext)
        {
            int updateResult;
            var sqlCommandText = String.Format(UPDATE_COMMAND_FORMAT, tableName);
            using (var command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = databaseContext.Transaction ?? null
            })
            {
                foreach (var fieldId in fields)
                {
                    // field.Attribute must hold a ColumnAttribute. Any other attribute type makes
                    // this cast throw, and a null one makes reading Name throw.
                    var field = (FieldIdentifier)fieldId;
                    var columnName = ((ColumnAttribute)field.Attribute).Name;
                    SqlParameter param =
                        new SqlParameter(columnName, GetDbType(field.Field.FieldType));
                    // A null field value is sent as DBNull.Value. Any other value is sent as read
                    // from the field.
                    var value = field.Field.GetValue(this);
                    if (value != null)
                    {
                        param.Value = field.Field.GetValue(this);
                    }
                    else
                    {
                        param.Value = DBNull.Value;
                    }
                    command.Parameters.Add(param);
                }
                // The count reaches Update, which derives both the Updated flag and its return
                // value from it.
                updateResult = command.ExecuteNonQuery();
            }
            return updateResult;
        }
        /// <summary>
        /// Async twin of InternalUpdate with the same parameter rules.
        /// </summary>
        private async Task<int> InternalUpdateAsync(string tableName, IEnumerable<FieldIdentifier> fields, DynamicDatabaseAccessContext databaseContext)
        {
            int updateResult;
            var sqlCommandText = String.Format(UPDATE_COMMAND_FORMAT, tableName);
            using (var command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = databaseContext.Transaction ?? null
            })
            {
                // One parameter per column field, named from the field's ColumnAttribute.
                foreach (var fieldId in fields)
                {
                    var field = (FieldIdentifier)fieldId;
                    var columnName = ((ColumnAttribute)field.Attribute).Name;
                    SqlParameter param =
                        new SqlParameter(columnName, GetDbType(field.Field.FieldType));
                    var value = field.Field.GetValue(this);
                    if (value != null)
                    {
                        param.Value = field.Field.GetValue(this);
                    }
                    else
                    {
                        param.Value = DBNull.Value;
                    }
                    command.Parameters.Add(param);
                }
                updateResult = await command.ExecuteNonQueryAsync();
            }
            return updateResult;
        }
        /// <summary>
        /// Runs Table_Insert and copies key values back from the procedure. For example, with
        /// columns _id as Column Id and _name as Column Name, and keyFields holding _id, both Id
        /// and Name are sent, Id is sent as InputOutput, and afterwards _id receives the value that
        /// Id holds.
        /// </summary>
        private int InternalInsert(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields, DynamicDatabaseAccessContext dbContext)
        {
            var saveResult = 0;
            var sqlCommandText = String.Format(INSERT_COMMAND_FORMAT, tableName);
            using (var command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = dbContext.Transaction
            })
            {
                // Collects the key parameters whose returned values are copied back after
                // execution.
                var outputParams = new List<SqlParameter>();
                foreach (var fieldId in columnFields)
                {
                    // Only columnFields are sent. A key field that is not among them gets no
                    // parameter and no write-back.
                    var field = (FieldIdentifier)fieldId;
                    var columnName = ((ColumnAttribute)field.Attribute).Name;
                    SqlParameter param =
                        new SqlParameter(columnName, GetDbType(field.Field.FieldType));
                    var value = field.Field.GetValue(this);
                    if (value != null)
                    {
                        param.Value = value;
                    }
                    else
                    {
                        param.Value = DBNull.Value;
                    }
                    // Keys are matched by FieldInfo.Name, not by column name. Several matches for
                    // one field still yield only one parameter.
                    if (keyFields.Any(keyItem => keyItem.Field.Name == field.Field.Name))
                    {
                        // InputOutput sends the current field value and lets the procedure replace
                        // it, for example with a generated identity.
                        param.Direction = ParameterDirection.InputOutput;
                        outputParams.Add(param);
                    }
                    command.Parameters.Add(param);
                }
                // Output values are available only after execution, which is why the write-back
                // loop follows it.
                saveResult = command.ExecuteNonQuery();
                foreach (var item in outputParams)
                {
                    // The field is found again by comparing its ColumnAttribute name with
                    // ParameterName. If two column fields share a name, the first one wins.
                    var field = columnFields.Where(f =>
                    {
                        return (((f.Field.GetCustomAttributes(typeof(ColumnAttribute)).FirstOrDefault()) as ColumnAttribute).Name == item.ParameterName);
                    }).FirstOrDefault();
                    // Sets the field on this instance from the value the parameter holds after
                    // execution.
                    field.Field.SetValue(this, item.Value);
                }
            }
            return saveResult;
        }
        /// <summary>
        /// Async twin of InternalInsert. Its write-back runs after the awaited execution has
        /// completed.
        /// </summary>
        private async Task<int> InternalInsertAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields, DynamicDatabaseAccessContext dbContext)
        {
            var saveResult = 0;
            var sqlCommandText = String.Format(INSERT_COMMAND_FORMAT, tableName);
            using (var command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = sqlCommandText,
                Transaction = dbContext.Transaction ?? null
            })
            {
                var outputParams = new List<SqlParameter>();
                // Same binding as the blocking version: null values become DBNull.Value, and key
                // fields become InputOutput parameters.
                foreach (var fieldId in columnFields)
                {
                    var field = (FieldIdentifier)fieldId;
                    var columnAttr = ((ColumnAttribute)field.Attribute);
                    var param =
                        new SqlParameter(columnAttr.Name, GetDbType(field.Field.FieldType));
                    var value = field.Field.GetValue(this);
                    if (value != null)
                    {
                        param.Value = value;
                    }
                    else
                    {
                        param.Value = DBNull.Value;
                    }
                    if (keyFields.Any(keyItem => keyItem.Field.Name == field.Field.Name))
                    {
                        param.Direction = ParameterDirection.InputOutput;
                        outputParams.Add(param);
                    }
                    command.Parameters.Add(param);
                }
                saveResult = await command.ExecuteNonQueryAsync();
                // Copies each returned key value into the field whose ColumnAttribute name equals
                // the parameter name.
                foreach (var item in outputParams)
                {
                    var field = columnFields.Where(f =>
                    {
                        return
                            ((f.Field.GetCustomAttributes(typeof(ColumnAttribute)).FirstOrDefault() as ColumnAttribute).Name ==
                             item.ParameterName);
                    }).FirstOrDefault();
                    field.Field.SetValue(this, item.Value);
                }
            }
            return saveResult;
        }

        /// <summary>
        /// Identifies the equivalent <see cref="DbType"/> based on this field real type.
        /// </summary>
        private static DbType GetDbType(Type type)
        {
            // Working copy moved up the type hierarchy while the original type is kept for the
            // checks below.
            Type fieldType = type;
            // Every successful path replaces this initial value with the result of Enum.Parse.
            var result = DbType.String;
            try
            {
                // This walks up base types until a primitive, a nullable or a root type is reached. String,
                // Decimal, Guid and DateTime stop the walk at once. The final type name must match
                // a DbType member, ignoring case. For example, Int32 maps to DbType.Int32 and
                // Boolean maps to DbType.Boolean.
                while (!fieldType.IsPrimitive && fieldType.BaseType != null && Nullable.GetUnderlyingType(fieldType) == null && !type.Equals(typeof(String)) && !type.Equals(typeof(Decimal)) && !type.Equals(typeof(Guid)) && !type.Equals(typeof(DateTime)))
                {
                    fieldType = fieldType.BaseType;
                }
                // Nullable types stop the walk at once. For Nullable of Int32, the generic
                // argument Int32 is taken, giving DbType.Int32.
                if (fieldType.GetGenericArguments().Length > 0)
                {
                    fieldType = type.GetGenericArguments()[0];
                }
                // Parse ignores case and throws ArgumentException when the name has no DbType
                // member. That exception reaches the caller before any parameter is added.
                result = (DbType)Enum.Parse(typeof(DbType), fieldType.Name, true);
            }
            catch
            {
                throw;
            }
            return result;
        }
        /// <summary>
        /// Gets a column attribute if defined for an specific field.
        /// </summary>
        /// <param name="field">Field that can or not contains a column attribute.</param>
        /// <returns>The field's column attribute.</returns>
        private static ColumnAttribute GetColumnAttribute(FieldIdentifier field)
        {
            // Passing true lets a ColumnAttribute inherited through the attribute's inheritance
            // rules also count.
            var fieldAttributes = field.Field
                .GetCustomAttribute<ColumnAttribute>(true);
            if (fieldAttributes != null)
            {
                return (ColumnAttribute)fieldAttributes;
            }
            // A field without a ColumnAttribute fails here with a plain Exception that names the
            // field.
            throw new Exception(String.Format("No column attribute defined for {0}.", field.Field.Name));
        }

        /// <summary>
        /// Turns a field name into the column name used for ordering and falls back to the input
        /// when no mapping exists.
        /// </summary>
        internal static String ConvertToOrderByColumn(Type baseType, String fieldName)
        {
            // A null name is returned unchanged instead of being searched for.
            if (fieldName == null)
            {
                return fieldName;
            }
            // Only non-public instance fields are searched. A public field or a property with that
            // name is therefore not mapped.
            FieldInfo fieldInfo = baseType.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
            {
                // A ColumnAttribute name is preferred over a VirtualColumnAttribute name when a
                // field carries both.
                var columnAttr = fieldInfo.GetCustomAttribute<ColumnAttribute>(true);
                if (columnAttr != null)
                {
                    return columnAttr.Name;
                }
                var virtualAttr = fieldInfo.GetCustomAttribute<VirtualColumnAttribute>(true);
                if (virtualAttr != null)
                {
                    return virtualAttr.Name;
                }
            }
            // For example, a field _name marked as Column Name gives Name, while a name that
            // matches no field comes back as it was passed in.
            return fieldName;
        }
        #endregion
        #region Private Enumerators
        /// <summary>
        /// Identifies in which direction data should be ordered.
        /// </summary>
        public enum OrderByDirection
        {
            /// <summary>
            /// No member has the value 0, so a default OrderByDirection is neither Ascending nor
            /// Descending.
            /// </summary>
            Ascending = 1,
            Descending = 2,
        }

        #endregion
    }
}
