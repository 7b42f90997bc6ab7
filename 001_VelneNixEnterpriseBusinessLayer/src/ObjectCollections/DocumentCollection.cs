/*
 * Prepares a load of Document entities under one of five filters: all, by owning object, by
 * integration, by object and integration, or by search values. ConvertIntoMethodParams runs as the
 * base constructor's argument and checks the argument count for the chosen filter. It then maps
 * the arguments positionally to named pairs. The constructor body records the filter's name in
 * LoadMethod. For the integration filter this class supplies the entity type itself.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class DocumentCollection : PersistentEntityCollection<Document>
  {
    public enum Filter { All, ByObject, ByIntegration, ByObjectAndIntegration, BySearchParameters }

    /// <summary>
    /// OBJECT_ID and FILTER_OBJECT_ID share the key "ObjectId", and OBJECT and FILTER_OBJECT share
    /// "Object". So ByObject and BySearchParameters send those values under the same names.
    /// </summary>
    internal struct SearchArgs
    {
      public const string OBJECT_ID = "ObjectId";
      public const string OBJECT = "Object";
      public const string ENTITY_OBJECT_TYPE = "EntityObjectType";
      public const string INTEGRATION_TYPE = "IntegrationType";
      public const string FOREIGN_KEY = "ForeignKey";

      public const string FILTER_OBJECT_ID = "ObjectId";
      public const string FILTER_NAME = "Name";
      public const string FILTER_IS_ATTACHED = "IsAttached";
      public const string FILTER_OBJECT = "Object";
    }

    public DocumentCollection() : base() { LoadMethod = "All"; }

    /// <summary>
    /// Count errors throw inside ConvertIntoMethodParams before the base constructor runs. An
    /// unknown Filter value maps to "All".
    /// </summary>
    public DocumentCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All: LoadMethod = "All"; break;
        case Filter.ByObject: LoadMethod = "ByObject"; break;
        case Filter.ByIntegration: LoadMethod = "ByIntegration"; break;
        case Filter.ByObjectAndIntegration: LoadMethod = "ByObjectAndIntegration"; break;
        case Filter.BySearchParameters: LoadMethod = "BySearchParameters"; break;
        default: LoadMethod = "All"; break;
      }
    }

    protected DocumentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected DocumentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // With no arguments the base gets null, so for example ByObject with no arguments does not
      // throw.
      if(args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // Arguments are ignored here. If any are given, an empty array is returned.
        case Filter.All:
          break;
        case Filter.ByObject:
          if (args.Count() != 2)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // Order is object first, then object id.
          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[1]));

          break;
        case Filter.ByIntegration:
          if (args.Count() != 2)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // EntityObjectType is set to EntityType.Document by this branch. The caller passes only
          // the integration type and the foreign key, in that order.
          _params.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_OBJECT_TYPE, EntityType.Document));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_TYPE, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.FOREIGN_KEY, args[1]));

          break;
        case Filter.ByObjectAndIntegration:
          if (args.Count() != 3)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // Three arguments: object, object id and integration type. This is ByObject's pair
          // layout plus the integration type.
          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[1]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_TYPE, args[2]));
          break;

        case Filter.BySearchParameters:
          // Uses Length instead of Count(), which gives the same number for an array. Order is
          // object id, name, is-attached flag, then object.
          if (args.Length != 4) throw new Exception("Wrong number of parameters for query.");

          _params.Add(new KeyValuePair<string, object>(SearchArgs.FILTER_OBJECT_ID, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.FILTER_NAME, args[1]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.FILTER_IS_ATTACHED, args[2]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.FILTER_OBJECT, args[3]));

          break;
      }

      return _params.ToArray();
    }
  }
}
