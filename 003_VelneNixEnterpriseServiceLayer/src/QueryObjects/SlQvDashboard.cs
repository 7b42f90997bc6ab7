/*
 * Exposes a business-layer dashboard query result to the service layer as read-only properties:
 * integer counters grouped under the PC, SR, AA and FA prefixes, plus a set of CP user profile
 * fields. Every getter reads the wrapped Target on each access, so values follow the wrapped
 * object rather than a copy taken at construction. The two implicit operators let callers pass
 * this wrapper and the business object interchangeably, and null converts to null in both
 * directions.
 */
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  public class SlQvDashboard : SlObject<BusinessLayer.QueryObjects.QvDashboard>
  {
    public int PCMyWaitingForApproval
    {
      get { return Target.PCMyWaitingForApproval; }
    }

    public int PCOtherWaitingForApproval
    {
      get { return Target.PCOtherWaitingForApproval; }
    }

    public int PCPastDue
    {
      get { return Target.PCPastDue; }
    }

    public int SRMyWaitingForApproval
    {
      get { return Target.SRMyWaitingForApproval; }
    }

    public int SROtherWaitingForApproval
    {
      get { return Target.SROtherWaitingForApproval; }
    }

    public int SRPastDue
    {
      get { return Target.SRPastDue; }
    }

    public int SRNotSent
    {
      get { return Target.SRNotSent; }
    }

    public int AAMyWaitingForApproval
    {
      get { return Target.AAMyWaitingForApproval; }
    }

    public int AAOtherWaitingForApproval
    {
      get { return Target.AAOtherWaitingForApproval; }
    }

    public int FAMyWaitingForApproval
    {
      get { return Target.FAMyWaitingForApproval; }
    }

    public int FAOtherWaitingForApproval
    {
      get { return Target.FAOtherWaitingForApproval; }
    }

    public string CPUserFullName
    {
      get { return Target.CPUserFullName; }
    }

    public string CPUserSupervisor
    {
      get { return Target.CPUserSupervisor; }
    }

    public string CPUserTitle
    {
      get { return Target.CPUserTitle; }
    }

    public string CPUserLocation
    {
      get { return Target.CPUserLocation; }
    }

    public string CPUserDepartment
    {
      get { return Target.CPUserDepartment; }
    }

    /// <summary>
    /// Passed through as the nullable value unchanged; no time-zone conversion or formatting is
    /// applied here.
    /// </summary>
    public System.DateTime? CPUserModifiedOn
    {
      get { return Target.CPUserModifiedOn; }
    }

    public SlQvDashboard()
    { }

    public SlQvDashboard(BusinessLayer.QueryObjects.QvDashboard qvDashboard) : base(qvDashboard)
    { }

    /// <summary>
    /// Unwrapping hands back the same Target reference, not a copy, so changes made to the returned
    /// object show up in this wrapper's getters.
    /// </summary>
    public static implicit operator BusinessLayer.QueryObjects.QvDashboard(SlQvDashboard slqvDashboard)
    {
      return slqvDashboard == null ? null : slqvDashboard.Target;
    }

    /// <summary>
    /// Each conversion of a non-null object allocates a new wrapper around it.
    /// </summary>
    public static implicit operator SlQvDashboard(BusinessLayer.QueryObjects.QvDashboard qvDashboard)
    {
      return qvDashboard == null ? null : new SlQvDashboard(qvDashboard);
    }
  }
}
