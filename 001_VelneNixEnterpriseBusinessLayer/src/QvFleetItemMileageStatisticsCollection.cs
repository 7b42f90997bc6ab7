/*
 * A collection of fleet item mileage statistics that loads through the "All" method with no search
 * parameters.
 */
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer
{
    public class QvFleetItemMileageStatisticsCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.QueryObjects.QvFleetItemMileageStatistics>
    {
        public QvFleetItemMileageStatisticsCollection() : base()
        {
            LoadMethod = "All";
        }
    }
}
