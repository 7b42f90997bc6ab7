/*
 * Prepares a load of EmailAuditTrailAttachment entities, either all of them or those matching an
 * email audit trail. ConvertIntoMethodParams runs as the base constructor's argument and names the
 * positional arguments. The constructor body sets LoadMethod from the filter.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class EmailAuditTrailAttachmentCollection : PersistentEntityCollection<EmailAuditTrailAttachment>
  {
    public enum Filter { All, BySearchParameters }

    internal struct SearchArgs
    {
      public const string SEARCH_PARAMETER_EMAIL_AUDIT_TRAIL_ID = "EmailAuditTrailId";
      public const string SEARCH_PARAMETER_EMAIL_AUDIT_TRAIL_UNIQUE_IDENTIFIER = "EmailAuditTrailUniqueIdentifier";
    }

    public EmailAuditTrailAttachmentCollection() : base()
    {
      LoadMethod = "All";
    }

    public EmailAuditTrailAttachmentCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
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

    protected EmailAuditTrailAttachmentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected EmailAuditTrailAttachmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // No arguments yields null for the base instead of an empty array.
      if(args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // All drops any arguments it is given and returns an empty array.
        case Filter.All:
          break;

        case Filter.BySearchParameters:
          // Requires exactly two arguments: the audit trail id, then its unique identifier. For
          // example, (12, someGuid) becomes EmailAuditTrailId=12 and
          // EmailAuditTrailUniqueIdentifier=someGuid.
          if (args.Count() != 2)
          {
            throw new Exception("Wrong number of parameters!");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_PARAMETER_EMAIL_AUDIT_TRAIL_ID, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_PARAMETER_EMAIL_AUDIT_TRAIL_UNIQUE_IDENTIFIER, args[1]));

          break;
      }

      return _params.ToArray();
    }
  }
}
