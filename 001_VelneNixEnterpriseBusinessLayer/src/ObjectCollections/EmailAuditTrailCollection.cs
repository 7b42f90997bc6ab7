/*
 * Prepares a load of EmailAuditTrail entities, either all of them or those matching search values.
 * ConvertIntoMethodParams runs first, as the base constructor's argument, and turns four
 * positional arguments into named pairs. The constructor body then sets LoadMethod to the filter's
 * name.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class EmailAuditTrailCollection : PersistentEntityCollection<EmailAuditTrail>
  {
    public enum Filter { All, BySearchParameters }

    /// <summary>
    /// Of these keys, ConvertIntoMethodParams fills only EntityId, EntityTypeId, SearchString and
    /// UniqueIdentifier.
    /// </summary>
    internal struct SearchArgs
    {
      public const string SEARCH_PARAMETER_ENTITY_ID = "EntityId";
      public const string SEARCH_PARAMETER_ENTITY_TYPE_ID = "EntityTypeId";

      public const string SEARCH_PARAMETER_DATE_FROM = "DateFrom";
      public const string SEARCH_PARAMETER_DATE_TO = "DateTo";

      public const string SEARCH_PARAMETER_FROM = "From";

      public const string SEARCH_PARAMETER_TO = "To";

      public const string SEARCH_PARAMETER_SUBJECT = "Subject";

      public const string SEARCH_PARAMETER_STRING = "SearchString";

      public const string SEARCH_PARAMETER_UNIQUE_IDENTIFIER = "UniqueIdentifier";
    }

    public EmailAuditTrailCollection() : base()
    {
      this.LoadMethod = "All";
    }

    /// <summary>
    /// A count mismatch throws before the base constructor is reached. Unknown Filter values load
    /// with "All".
    /// </summary>
    public EmailAuditTrailCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
          this.LoadMethod = "All";
          break;
        case Filter.BySearchParameters:
          this.LoadMethod = "BySearchParameters";
          break;
        default:
          this.LoadMethod = "All";
          break;
      }
    }

    protected EmailAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected EmailAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // An empty argument list gives the base null, even for BySearchParameters.
      if (args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // All ignores arguments and then returns an empty array.
        case Filter.All:
          break;
        case Filter.BySearchParameters:
          // Order is entity id, entity type id, search string, unique identifier. For example, (5,
          // 2, "invoice", null) becomes four pairs, the last carrying a null value.
          if (args.Count() != 4)
          {
            throw new Exception("Wrong number of parameters!");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_PARAMETER_ENTITY_ID, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_PARAMETER_ENTITY_TYPE_ID, args[1]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_PARAMETER_STRING, args[2]));
          
          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_PARAMETER_UNIQUE_IDENTIFIER, args[3]));

          break;
      }

      return _params.ToArray();
    }
  }
}
