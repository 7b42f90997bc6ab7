/*
 * Prepares a load of ExternalReference entities, either all of them or by integration and object.
 * ConvertIntoMethodParams builds the named pairs as the base constructor's argument. It turns null
 * arguments into DBNull.Value. The constructor body then sets LoadMethod.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class ExternalReferenceCollection : PersistentEntityCollection<ExternalReference>
  {

    public enum Filter { All, ByIntegrationObject }

    internal struct SearchArgs
    {
      public const string INTEGRATION = "Integration";
      public const string OBJECT = "Object";
    }

    public ExternalReferenceCollection() : base()
    {
      this.LoadMethod = "All";
    }

    /// <summary>
    /// Only ByIntegrationObject is named here. All, and any other value, reach the default and load
    /// with "All".
    /// </summary>
    public ExternalReferenceCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.ByIntegrationObject:
          this.LoadMethod = "ByIntegrationObject";
          break;
        default:
          this.LoadMethod = "All";
          break;
      }
    }

    protected ExternalReferenceCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected ExternalReferenceCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // Without arguments the base receives null.
      if (args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        case Filter.All:
          break;
        case Filter.ByIntegrationObject:
          if (args.Count() != 2) throw new Exception("Wrong number of parameters!");

          // A null argument is stored as DBNull.Value, so neither pair holds a C# null. args[0] is
          // the integration and args[1] the object.
          _params.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION, args[0] ?? DBNull.Value));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT, args[1] ?? DBNull.Value));

          break;
      }

      return _params.ToArray();
    }

  }
}
