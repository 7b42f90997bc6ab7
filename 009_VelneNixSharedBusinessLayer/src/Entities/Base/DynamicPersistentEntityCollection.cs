/*
 * Loads rows from the table named by T's TableAttribute through the base class and turns each row
 * into a T. The base raises Loaded for each row, and the handler creates the entity, maps the
 * reader's fields onto it and adds it. The paging methods change PageNumber and then reload.
 * ConvertToDataTable copies each ColumnAttribute field of every loaded entity into a DataTable,
 * and Dispose detaches the handler and empties the list.
 */
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer.Comparers;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
	public abstract class DynamicPersistentEntityCollection<T> : DynamicDbObjectCollection<T>,
		IPersistentEntityCollection, ICacheable
		where T : DynamicPersistentEntity, IDisposable
	{
		#region [ DataMembers ]

		#region [ Protected Constants]

		protected const string WRONG_NUMBER_OF_PARAMETERS = "Wrong number of parameters for query.";

		#endregion

		#region [ Private Fields ]

		/// <summary>
		/// Cache behind TableAttribute; it stays null until first read unless the setter assigns
		/// it.
		/// </summary>
		private TableAttribute tableAttribute;

		#endregion

		#endregion

		#region [ Public Fields ]

		public TableAttribute TableAttribute
		{
			// The attribute is resolved from T on the first get only; assigning null makes the
			// next get resolve it again.
			get
			{
				if (tableAttribute == null)
				{
					tableAttribute = DynamicPersistentEntity.GetTableAttribute(typeof(T));
				}

				return tableAttribute;
			}
			set 
			{
				tableAttribute = value;
			}
		}

		private string excelExportFileName = "excel.xls";

		#endregion

		#region [ Constructors ]

		/// <summary>
		/// Passes an empty parameter array, and unlike the other constructors it neither sets
		/// ConnectionString nor subscribes to Loaded, so rows loaded through it are not turned into
		/// entities by this class.
		/// </summary>
		protected DynamicPersistentEntityCollection() : base(new KeyValuePair<string, object>[] { })
		{
		}

		protected DynamicPersistentEntityCollection(string connectionString,
			params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{
			ConnectionString = connectionString;
			// This subscription is what fills the collection during a load; Dispose removes it.
			Loaded += PersistentEntityCollection_Loaded;
		}

		protected DynamicPersistentEntityCollection(string connectionString, string methodName,
			params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{
			ConnectionString = connectionString;
			Loaded += PersistentEntityCollection_Loaded;
		}

		#endregion

		#region [ Public Load Methods ]

		public virtual bool Load(Guid transactionId)
		{
			return Load(true, transactionId);
		}

		public virtual bool Load()
		{
			return Load(true, Guid.Empty);
		}

		public virtual async Task<bool> LoadAsync(Guid transactionId)
		{
			return await LoadAsync(true, transactionId);
		}
		public virtual async Task<bool> LoadAsync()
		{
			return await LoadAsync(true, Guid.Empty);
		}

		/// <summary>
		/// PageNumber changes before the load with no bounds check here; for example, page 2
		/// becomes 3, and with clear false the new page's rows are appended after the existing
		/// ones.
		/// </summary>
		public bool NextPage(bool clear, Guid transactionId)
		{
			PageNumber += 1;
			return Load(clear, transactionId);
		}

		public bool NextPage(bool clear)
		{
			PageNumber += 1;
			return Load(clear, Guid.Empty);
		}

		public bool PreviousPage(bool clear, Guid transactionId)
		{
			PageNumber -= 1;
			return Load(clear, transactionId);
		}

		public bool PreviousPage(bool clear)
		{
			PageNumber -= 1;
			return Load(clear, Guid.Empty);
		}
		#endregion

		#region [ Private Load Methods ]

		/// <summary>
		/// Without clear the results append to what is already loaded; the table name always comes
		/// from TableAttribute.
		/// </summary>
		private bool Load(bool clear, Guid transactionId)
		{
			if (clear)
			{
				Clear();
			}

			return base.Load(TableAttribute.Name, transactionId);
		}

		private async Task<bool> LoadAsync(bool clear, Guid transactionId)
		{
			if (clear)
			{
				Clear();
			}

			return await base.LoadAsync(TableAttribute.Name, transactionId);
		}

		#endregion

		#region [ LoadLinkedData ]

		public virtual bool LoadLinkedData()
		{
			return true;
		}

		#endregion

		#region [ EventHandlers ]

		/// <summary>
		/// Runs once per row the base reports, and rows with Exists false are skipped. T needs a
		/// public constructor taking one connection-string argument, or Activator throws.
		/// </summary>
		private void PersistentEntityCollection_Loaded(object sender, ObjectChangeArguments args)
		{
			if (args.Exists)
			{
				var obj = (T)Activator.CreateInstance(typeof(T), ConnectionString);

				obj.MapFieldsToReader(args.Reader, args.Exists);

				Add(obj);
			}
		}

		#endregion

		#region [ ConvertToDataTable ]

		/// <summary>
		/// Returns null, not an empty table, when nothing is loaded.
		/// </summary>
		public DataTable ConvertToDataTable()
		{
			if (Count > 0)
			{
				DataTable table = new DataTable(typeof(T).Name);

				// Columns follow the order of the fields returned here, and the same list drives
				// each row's values.
				IEnumerable<FieldIdentifier> tempList = DynamicPersistentEntity.GetAllFieldsMarkedWithAttribute(typeof(T),
					typeof(ColumnAttribute));

				foreach (FieldIdentifier fi in tempList)
				{
					table.Columns.Add(GetColumnName(fi));
				}

				foreach (T t in this)
				{
					DataRow row = table.NewRow();

					foreach (FieldIdentifier fi in tempList)
					{
						// Headers and cell lookups both use GetColumnName, so an override renames
						// them together.
						row[GetColumnName(fi)] = fi.Field.GetValue(t);
					}

					table.Rows.Add(row);
				}

				return table;
			}

			return null;
		}

		protected virtual string GetColumnName(FieldIdentifier fieldIdentifier)
		{
			if (fieldIdentifier == null || fieldIdentifier.Field == null)
			{
				return string.Empty;
			}

			return fieldIdentifier.Field.Name;
		}

		#endregion

        /// <summary>
        /// Only the list is cleared; the contained entities are not disposed here.
        /// </summary>
        public void Dispose()
        {
            Loaded -= PersistentEntityCollection_Loaded;
            this.Items.Clear();
        }
    }
}
