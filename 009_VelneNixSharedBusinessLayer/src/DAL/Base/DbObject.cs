using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer.Comparers;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Shared.BusinessLayer.DAL.Base
{
    /// <summary>
    /// Base for records that load, insert, update and delete themselves through the stored
    /// procedures "{table}_Get", "{table}_Get{method}", "{table}_Insert", "{table}_Update" and
    /// "{table}_Delete". It is the twin of DynamicDbObject: instead of a connection string and a
    /// transaction Guid it works on the ambient DatabaseAccessContext.CurrentContext, and opens a
    /// context of its own for the one call when there is none. Fields map to parameters by their
    /// ColumnAttribute names.
    /// </summary>
    public abstract class DbObject : IUniqueEntity
    {
        public delegate void ObjectCreated(Object sender, ObjectChangeArguments args);
        public delegate void ObjectDeleted(Object sender, ObjectChangeArguments args);
        public delegate void ObjectLoaded(Object sender, ObjectChangeArguments args);
        public delegate void ObjectUpdated(Object sender, ObjectChangeArguments args);

        /// <summary>
        /// Raised once per load that found a row, with the reader on that row.
        /// </summary>
        public event ObjectLoaded Loaded = null;
        public event ObjectUpdated Created = null;
        public event ObjectUpdated Updated = null;
        /// <summary>
        /// Raised after a delete; Exists is false when a row was deleted.
        /// </summary>
        public event ObjectUpdated Deleted = null;

        private const String LOAD_COMMAND_FORMAT = "{0}_Get";
        private const String INSERT_COMMAND_FORMAT = "{0}_Insert";
        private const String UPDATE_COMMAND_FORMAT = "{0}_Update";
        private const String DELETE_COMMAND_FORMAT = "{0}_Delete";

        /// <summary>
        /// Gets this object's unique identifier.
        /// </summary>
        public abstract string UniqueId { get; }

        #region Operations

        /// <summary>
        /// Loads the row whose key fields match this object's.
        /// </summary>
        public virtual Boolean Load(string tableName, IEnumerable<FieldIdentifier> keyFields)
        {
            return InContext(db => this.InnerLoad(this.KeyCommand(LOAD_COMMAND_FORMAT, tableName, keyFields, db)));
        }

        public virtual Task<Boolean> LoadAsync(string tableName, IEnumerable<FieldIdentifier> keyFields, CancellationToken cancellationToken)
        {
            return InContextAsync(db => this.InnerLoadAsync(this.KeyCommand(LOAD_COMMAND_FORMAT, tableName, keyFields, db), cancellationToken));
        }

        /// <summary>
        /// Loads the first row of "{table}_Get{getMethod}" called with args.
        /// </summary>
        internal Boolean Load(string tableName, string getMethod, params KeyValuePair<string, object>[] args)
        {
            return InContext(db => this.InnerLoad(ArgsCommand(tableName, getMethod, args, db)));
        }

        internal Task<Boolean> LoadAsync(string tableName, string getMethod, CancellationToken cancellationToken, params KeyValuePair<string, object>[] args)
        {
            return InContextAsync(db => this.InnerLoadAsync(ArgsCommand(tableName, getMethod, args, db), cancellationToken));
        }

        /// <summary>
        /// Updates the row; Updated is raised with whether a row was affected.
        /// </summary>
        internal virtual bool Update(string tableName, IEnumerable<FieldIdentifier> columnFields)
        {
            var result = InContext(db =>
            {
                using (var command = this.ColumnCommand(UPDATE_COMMAND_FORMAT, tableName, columnFields, null, db))
                {
                    return command.ExecuteNonQuery();
                }
            });
            if (this.Updated != null) this.Updated(this, new ObjectChangeArguments(result > 0));
            return result > 0;
        }

        /// <summary>
        /// Inserts the row. Key fields go as InputOutput parameters and are copied back from them,
        /// so a key the procedure assigns lands in this object.
        /// </summary>
        internal virtual bool Save(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields)
        {
            var result = InContext(db =>
            {
                using (var command = this.ColumnCommand(INSERT_COMMAND_FORMAT, tableName, columnFields, keyFields, db))
                {
                    var rows = command.ExecuteNonQuery();
                    foreach (var field in columnFields.Where(f => keyFields.Any(k => k.Field.Name == f.Field.Name)))
                    {
                        var value = command.Parameters[GetColumnAttribute(field).Name].Value;
                        field.Field.SetValue(this, value == DBNull.Value ? null : value);
                    }
                    return rows;
                }
            });
            if (this.Created != null) this.Created(this, new ObjectChangeArguments(result > 0));
            return result > 0;
        }

        /// <summary>
        /// Deletes the row by its key fields; true when a row was deleted.
        /// </summary>
        public virtual Boolean Delete(string tableName, IEnumerable<FieldIdentifier> keyFields, IEnumerable<FieldIdentifier> columnFields)
        {
            var result = InContext(db =>
            {
                using (var command = this.KeyCommand(DELETE_COMMAND_FORMAT, tableName, keyFields, db))
                {
                    return command.ExecuteNonQuery();
                }
            });
            if (this.Deleted != null) this.Deleted(this, new ObjectChangeArguments(result <= 0));
            return result > 0;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Runs the work on the current context, or on a context opened for this call alone.
        /// </summary>
        private static TResult InContext<TResult>(Func<DatabaseAccessContext, TResult> work)
        {
            if (DatabaseAccessContext.CurrentContext != null)
            {
                return work(DatabaseAccessContext.CurrentContext);
            }
            using (var db = new DatabaseAccessContext())
            {
                return work(db);
            }
        }

        private static async Task<TResult> InContextAsync<TResult>(Func<DatabaseAccessContext, Task<TResult>> work)
        {
            if (DatabaseAccessContext.CurrentContext != null)
            {
                return await work(DatabaseAccessContext.CurrentContext);
            }
            using (var db = new DatabaseAccessContext())
            {
                return await work(db);
            }
        }

        private static SqlCommand NewCommand(string commandText, DatabaseAccessContext db)
        {
            return new SqlCommand
            {
                Connection = db.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = db.Transaction
            };
        }

        private SqlCommand KeyCommand(string format, string tableName, IEnumerable<FieldIdentifier> keyFields, DatabaseAccessContext db)
        {
            var command = NewCommand(String.Format(format, tableName), db);
            foreach (var fieldId in keyFields)
            {
                command.Parameters.Add(new SqlParameter(GetColumnAttribute(fieldId).Name, GetDbType(fieldId.Field.FieldType))
                {
                    Value = fieldId.Field.GetValue(this) ?? DBNull.Value
                });
            }
            return command;
        }

        private static SqlCommand ArgsCommand(string tableName, string getMethod, KeyValuePair<string, object>[] args, DatabaseAccessContext db)
        {
            var command = NewCommand(String.Format(LOAD_COMMAND_FORMAT, tableName) + getMethod, db);
            foreach (var parameterItem in args)
            {
                command.Parameters.Add(new SqlParameter(parameterItem.Key, parameterItem.Value ?? DBNull.Value) { Direction = ParameterDirection.Input });
            }
            return command;
        }

        /// <summary>
        /// Every column goes as a parameter, null as DBNull; those in outputFields are InputOutput.
        /// </summary>
        private SqlCommand ColumnCommand(string format, string tableName, IEnumerable<FieldIdentifier> columnFields, IEnumerable<FieldIdentifier> outputFields, DatabaseAccessContext db)
        {
            var command = NewCommand(String.Format(format, tableName), db);
            foreach (var field in columnFields)
            {
                var param = new SqlParameter(GetColumnAttribute(field).Name, GetDbType(field.Field.FieldType))
                {
                    Value = field.Field.GetValue(this) ?? DBNull.Value
                };
                if (outputFields != null && outputFields.Any(keyItem => keyItem.Field.Name == field.Field.Name))
                {
                    param.Direction = ParameterDirection.InputOutput;
                }
                command.Parameters.Add(param);
            }
            return command;
        }

        /// <summary>
        /// Reads the first row only and hands it to the Loaded handlers while the reader is open.
        /// </summary>
        private bool InnerLoad(SqlCommand command)
        {
            using (command)
            using (var reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return false;
                }
                if (this.Loaded != null) this.Loaded(this, new ObjectChangeArguments(true, reader));
                return true;
            }
        }

        private async Task<bool> InnerLoadAsync(SqlCommand command, CancellationToken cancellationToken)
        {
            using (command)
            using (var reader = await command.ExecuteReaderAsync(cancellationToken))
            {
                if (!await reader.ReadAsync(cancellationToken))
                {
                    return false;
                }
                if (this.Loaded != null) this.Loaded(this, new ObjectChangeArguments(true, reader));
                return true;
            }
        }

        /// <summary>
        /// The DbType named like the field's type (Nullable&lt;X&gt; as X, enums by their underlying
        /// type).
        /// </summary>
        private static DbType GetDbType(Type type)
        {
            var fieldType = Nullable.GetUnderlyingType(type) ?? type;
            if (fieldType.IsEnum)
            {
                fieldType = Enum.GetUnderlyingType(fieldType);
            }
            if (fieldType == typeof(byte[]))
            {
                return DbType.Binary;
            }
            return (DbType)Enum.Parse(typeof(DbType), fieldType.Name, true);
        }

        private static ColumnAttribute GetColumnAttribute(FieldIdentifier field)
        {
            var columnAttribute = field.Field.GetCustomAttribute<ColumnAttribute>(true);
            if (columnAttribute != null)
            {
                return columnAttribute;
            }
            throw new Exception(String.Format("No column attribute defined for {0}.", field.Field.Name));
        }

        /// <summary>
        /// The column name of baseType's non-public field fieldName (ColumnAttribute before
        /// VirtualColumnAttribute); the name itself when there is neither.
        /// </summary>
        internal static String ConvertToOrderByColumn(Type baseType, String fieldName)
        {
            if (fieldName == null)
            {
                return fieldName;
            }
            FieldInfo fieldInfo = baseType.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
            {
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
            return fieldName;
        }

        #endregion

        /// <summary>
        /// Identifies in which direction data should be ordered. Asc and ASC are the names some
        /// callers use for Ascending.
        /// </summary>
        public enum OrderByDirection
        {
            Ascending = 1,
            Descending = 2,
            Asc = Ascending,
            ASC = Ascending,
        }
    }
}
