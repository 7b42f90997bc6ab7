/*
 * Wraps a business-layer fleet report row for the service layer: agency, plate, vehicle type,
 * average monthly mileage, driver and address. Each getter reads the wrapped Target on every
 * access, and the implicit operators convert in both directions, mapping null to null.
 */
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  public class SlQvFleetNonDASReport : SlObject<BusinessLayer.QueryObjects.QvFleetNonDASReport>
  {
    public string AgencyName
    {
      get { return Target.AgencyName; }
    }

    public string PlateNo
    {
      get { return Target.PlateNo; }
    }

    public string VehicleType
    {
      get { return Target.VehicleType; }
    }

    /// <summary>
    /// Returned as the raw decimal, so any rounding or display formatting is left to the consumer.
    /// </summary>
    public decimal AvgMileagePerMonth
    {
      get { return Target.AvgMileagePerMonth; }
    }

    public string DriverName
    {
      get { return Target.DriverName; }
    }

    public string VehicleAddress
    {
      get { return Target.VehicleAddress; }
    }

    public SlQvFleetNonDASReport()
    { }

    public SlQvFleetNonDASReport(BusinessLayer.QueryObjects.QvFleetNonDASReport qvFleetNonDASReport) : base(qvFleetNonDASReport)
    { }

    public static implicit operator BusinessLayer.QueryObjects.QvFleetNonDASReport(SlQvFleetNonDASReport slQvFleetNonDASReport)
    {
      return slQvFleetNonDASReport == null ? null : slQvFleetNonDASReport.Target;
    }

    public static implicit operator SlQvFleetNonDASReport(BusinessLayer.QueryObjects.QvFleetNonDASReport qvFleetNonDASReport)
    {
      return qvFleetNonDASReport == null ? null : new SlQvFleetNonDASReport(qvFleetNonDASReport);
    }
  }
}
