/*
 * Builds the filter for a supplier code search from a single search string.
 * ConvertIntoMethodParams turns it into three pairs: the string (or DBNull.Value when null), a
 * supplier custom-management flag read from application settings, and the current user's Id. The
 * public constructor then sets LoadMethod to "ByOrderSearchParameters".
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
   public class QvSupplierCodeCollection : PersistentEntityCollection<QvSupplierCode>
   {
      /// <summary> Constructor of the class QvSupplierCodeCollection </summary>
      public QvSupplierCodeCollection(string searchString) : base(ConvertIntoMethodParams(searchString))
      {
         // Uses "ByOrderSearchParameters", not the "BySearchParameters" name used by the other
         // search collections.
         LoadMethod = "ByOrderSearchParameters";
      }

      /// <summary>Constructor of the class QvSupplierCodeCollection</summary>
      protected QvSupplierCodeCollection(params KeyValuePair<string, object>[] methodParams) :
         base(methodParams)
      {
      }

      /// <summary>Constructor of the class QvSupplierCodeCollection</summary>
      protected QvSupplierCodeCollection(string methodName, params System.Collections.Generic.KeyValuePair<string, object>[] methodParams) :
         base(methodName, methodParams)
      {
      }

      #region Class Methods

      private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
      {
         if(args.Count() == 0) return null;

         var filterParameters = new List<KeyValuePair<string, object>>();

         // A null search string still counts as one argument, because params wraps it in a
         // one-element array holding null.
         if(args.Count() != 1)
         {
            throw new Exception("Wrong number of parameters for query.");
         }

         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0] ?? DBNull.Value));
         // Read from settings each time a collection is built, and sent under
         // IsSupplierApprovalEnabled, a key name that differs from the setting's name.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
         // The user Id comes from the signed-in user, not from the caller.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));

         return filterParameters.ToArray();
      }

      #endregion

      #region Struct SearchArgs

      /// <summary>
      /// Key names for the three pairs built in ConvertIntoMethodParams.
      /// </summary>
      internal struct SearchArgs
      {
         public const string USER_ID = "UserId";
         public const string SEARCH_STRING = "SearchString";
         public const string SUPPLIER_APPROVAL_ENABLED = "IsSupplierApprovalEnabled";
      }

      #endregion
   }
}
