/*
 * Passes the wrapped Target object to ExQvAutoSetupWizzard.SetDefaultTestData and returns that
 * call's boolean result unchanged.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvAutoSetupWizzard : SlObject<QvAutoSetupWizzard>
    {
        public bool SetDefaultTestData()
        {
            return ExQvAutoSetupWizzard.SetDefaultTestData(this.Target);
        }
    }
}
