/*
 * Exposes a single unseen-comment count from a wrapped business query. The object can wrap an
 * existing query object, or build one from a filter and its arguments. Implicit operators convert
 * between the two layers and map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  public class SlQvNumberOfUnseenComments : SlObject<BusinessLayer.QueryObjects.QvNumberOfUnseenComments>
  {
    /// <summary>
    /// Mirrors the business-layer filter by its underlying value, since the constructor below casts
    /// between the two enums.
    /// </summary>
    public enum Filter
    {
      BySearchParameters
    }

    public int NumberOfUnseenComments
    {
      get { return Target.NumberOfUnseenComments; }
    }
    public SlQvNumberOfUnseenComments()
    {
    }

    public SlQvNumberOfUnseenComments(BusinessLayer.QueryObjects.QvNumberOfUnseenComments qvObject) :
      base(qvObject)
    {
    }

    /// <summary>
    /// Builds the business query itself and assigns targetEntity directly instead of going through
    /// the base constructor; args are passed on unchanged.
    /// </summary>
    public SlQvNumberOfUnseenComments(Filter filter, params object[] args)
    {
      targetEntity = new QvNumberOfUnseenComments((QvNumberOfUnseenComments.Filter)filter, args);
    }

    public static implicit operator BusinessLayer.QueryObjects.QvNumberOfUnseenComments(SlQvNumberOfUnseenComments slQvObject)
    {
      return slQvObject?.Target;
    }

    public static implicit operator SlQvNumberOfUnseenComments(BusinessLayer.QueryObjects.QvNumberOfUnseenComments qvObject)
    {
      return qvObject == null ? null : new SlQvNumberOfUnseenComments(qvObject);
    }
  }
}
