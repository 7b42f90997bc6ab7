/*
 * Carries licence status for the API layer: the check flag, the licence type, the start date, the
 * length in days, the suspension flag and the warning lead time. Instances come from the
 * business-layer ShLicenceStatusSettings through an implicit conversion. The end date is never
 * stored. It is derived from the start date and LicenceDaysPeriod, and assigning it rewrites
 * LicenceDaysPeriod, so both date properties share that one field.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using System;
using static VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings.ShLicenceStatusSettings;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiApplicationLicenceStatusSettings
    {
        public Boolean IsLicenceCheckOn { get; set; }

        public VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings.ShLicenceStatusSettings.LicenceTypes LicenceType { get; set; }

        public Int32 LicenceDaysPeriod { get; set; }

        public DateTime LicenceStartDate { get; set; }

        /// <summary>
        /// Reading adds LicenceDaysPeriod to LicenceStartDate, so a 30-day period ends exactly 30
        /// days after the start at the same time of day. Setting stores the whole days between
        /// start and end: a span of 10.5 days becomes 10, and an end before the start gives a
        /// negative period. Assign LicenceStartDate first, or the span is measured from DateTime's
        /// default value.
        /// </summary>
        public DateTime LicenceEndDate
        {
            get
            {
                return LicenceStartDate.AddDays(LicenceDaysPeriod);
            }
            set
            {
                LicenceDaysPeriod = (value - LicenceStartDate).Days;
            }
        }

        public Boolean IsSuspended { get; set; }

        public Int32 LicenceExpiredWarningDays { get; set; }

        /// <summary>
        /// Builds a summary broken by &lt;br/&gt; tags; the verbatim string also keeps its own line
        /// breaks and tabs between the entries.
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"Is Licence Check On: {0}<br/>
				 Is Suspended: {1}<br/>
				 Licence Type: {2} <br/>
				 Licence Start Date: {3} <br/>
				 Licence will last for {4} days since Start Date<br/>
				 Notification will be displayed {5} days before licence period ends",
                IsLicenceCheckOn,
                IsSuspended,
                LicenceType,
                LicenceStartDate,
                LicenceDaysPeriod,
                LicenceExpiredWarningDays);
        }

        /// <summary>
        /// A null source converts to null instead of throwing. Otherwise the six stored fields are
        /// copied, and the end date follows from the copied start date and period.
        /// </summary>
        public static implicit operator ShApiApplicationLicenceStatusSettings(ShLicenceStatusSettings setting)
        {
            if (setting != null)
            {
                return new ShApiApplicationLicenceStatusSettings
                {
                    LicenceStartDate = setting.LicenceStartDate,
                    LicenceDaysPeriod = setting.LicenceDaysPeriod,
                    LicenceType = setting.LicenceType,
                    IsLicenceCheckOn = setting.IsLicenceCheckOn,
                    LicenceExpiredWarningDays = setting.LicenceExpiredWarningDays,
                    IsSuspended = setting.IsSuspended
                };
            }
            else
            {
                return null;
            }
        }
    }
}
