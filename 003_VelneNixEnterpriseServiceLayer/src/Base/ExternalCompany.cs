/*
 * Pairs an SlCompany with the identifier an external system gives it; Cache stores lists of these
 * per user as integration invoice companies.
 */
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.Base
{
    public class ExternalCompany
    {
        private SlCompany company;
        private string externalId;

        public string ExternalId
        {
            get { return externalId; }
            set { externalId = value; }
        }

        public SlCompany Company
        {
            get { return company; }
            set { company = value; }
        }
    }
}
