/*
 * Fetches general-ledger rows through QvGeneralLedgerCollection and returns them as
 * SlQvGeneralLedger items or as a DataTable. Each public call builds a new business collection and
 * copies sort and paging settings from the descriptor through SetLoadParameters. It then runs
 * Load, NextPage or PreviousPage and writes the row count back into the descriptor, plus the page
 * number for the paging and table calls. Nothing is kept between calls, so paging depends on the
 * caller passing back the descriptor it received. Failure returns null, not an empty result.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public class SlQvGeneralLedgerCollection
	{
        #region Order By

        /// <summary>
        /// Sort keys a caller can place in the descriptor's OrderBy, which SetLoadParameters
        /// forwards unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";
		public const string ORDER_BY_CODE = "code";
		public const string ORDER_BY_DESCRIPTION = "Description";
		public const string ORDER_BY_DATE_ADDED = "DateAdded";
		public const string ORDER_BY_COMPANY_ID = "Company_ID";
		public const string ORDER_BY_IS_DELETE = "IsDelete";
		public const string ORDER_BY_IS_ACTIVE = "IsActive";
		public const string ORDER_BY_CREATED_BY = "CreatedBy";
		public const string ORDER_BY_MODIFIED_BY = "ModifiedBy";
		public const string ORDER_BY_CREATED_ON = "CreatedOn";
		public const string ORDER_BY_MODIFIED_ON = "ModifiedOn";

		#endregion //Order By

		/// <summary>
		/// Converted by number to QvGeneralLedgerCollection.Filter in the filtered Load, so each
		/// value here must keep the same number as its counterpart there.
		/// </summary>
		public enum Filter
		{
			All = 0,
			ByCompany = 1,
			ByPurchaseOrder = 2,
			BySearchParameters = 3,
			ByAutocompleteTerm = 4,
            AllValid = 5,
            IntegrationNotExisting = 6
        }

		public static IEnumerable<SlQvGeneralLedger> Load(SlObjectCollectionDescriptor descriptor) 
		{
			QvGeneralLedgerCollection generalLedgers = new QvGeneralLedgerCollection(); 
			SetLoadParameters(descriptor, generalLedgers);
			bool success = generalLedgers.Load();
			// A failed load sets RowCount to 0, so the descriptor does not keep a count from an
			// earlier request.
			descriptor.RowCount = success ? generalLedgers.RowCount : 0;

			if (success)
			{
				return FillList(generalLedgers);
			}

			// Callers must test for null, because failure is not reported as an empty sequence.
			return null;
		}

		public static IEnumerable<SlQvGeneralLedger> Load(SlObjectCollectionDescriptor descriptor, SlQvGeneralLedgerCollection.Filter filter, params object[] args) 
		{
			// args go to the business collection unchanged, together with the converted filter.
			QvGeneralLedgerCollection generalLedgers = new QvGeneralLedgerCollection((QvGeneralLedgerCollection.Filter)filter, args); 
			SetLoadParameters(descriptor, generalLedgers);
			bool success = generalLedgers.Load();
			descriptor.RowCount = success ? generalLedgers.RowCount : 0;

			if (success)
			{
				return FillList(generalLedgers);
			}

			return null;
		}

		public static IEnumerable<SlQvGeneralLedger> NextPage(SlObjectCollectionDescriptor descriptor) 
		{
			QvGeneralLedgerCollection generalLedgers = new QvGeneralLedgerCollection(); 
			SetLoadParameters(descriptor, generalLedgers);
			bool success = generalLedgers.NextPage(true);
			descriptor.RowCount = success ? generalLedgers.RowCount : 0;
			// Unlike Load, the paging calls copy the page number back, and the descriptor carries
			// it into the next call.
			descriptor.PageNumber = generalLedgers.PageNumber;

			if (success)
			{
				return FillList(generalLedgers);
			}

			return null;
		}

		public static IEnumerable<SlQvGeneralLedger> PreviousPage(SlObjectCollectionDescriptor descriptor) 
		{
			QvGeneralLedgerCollection generalLedgers = new QvGeneralLedgerCollection(); 
			SetLoadParameters(descriptor, generalLedgers);
			bool success = generalLedgers.PreviousPage(true);
			descriptor.RowCount = success ? generalLedgers.RowCount : 0;
			descriptor.PageNumber = generalLedgers.PageNumber;

			if (success)
			{
				return FillList(generalLedgers);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) 
		{
			QvGeneralLedgerCollection generalLedgers = new QvGeneralLedgerCollection(); 
			SetLoadParameters(descriptor, generalLedgers);
			bool success = generalLedgers.Load();
			descriptor.RowCount = success ? generalLedgers.RowCount : 0;
			// The table path also copies PageNumber back, which the list-returning Load does not.
			descriptor.PageNumber = generalLedgers.PageNumber;

			if (success)
			{
				return generalLedgers.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Appends the given service-layer items to a business collection in the order
		/// generalLedgers yields them, and empties the collection first when clear is true.
		/// </summary>
		internal static void AddChargeTo(QvGeneralLedgerCollection generalLedgerCollection,
			IEnumerable<SlQvGeneralLedger> generalLedgers, bool clear)
		{
			if (generalLedgerCollection == null)
			{
				generalLedgerCollection = new QvGeneralLedgerCollection();
            }

			if (clear)
			{
				generalLedgerCollection.Clear();
                
            }
			
			foreach (SlQvGeneralLedger generalLedger in generalLedgers)
            {
				generalLedgerCollection.Add(generalLedger);
			}	

		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvGeneralLedgerCollection generalLedgers)
		{
			generalLedgers.OrderBy = descriptor.OrderBy;
			generalLedgers.OrderDirection = descriptor.OrderDirection;
			generalLedgers.PageNumber = descriptor.PageNumber;
			generalLedgers.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Builds a new list from the loaded objects, which relies on QvGeneralLedger being
		/// assignable to SlQvGeneralLedger. An empty load gives an empty list.
		/// </summary>
		internal static IEnumerable<SlQvGeneralLedger> FillList(QvGeneralLedgerCollection generalLedgers)
		{
			List<SlQvGeneralLedger> requsitions = new List<SlQvGeneralLedger>();
			foreach (QvGeneralLedger requsition in generalLedgers)
			{
				requsitions.Add(requsition);
			}
			return requsitions;
		}
	}
}
