/*
 * Renders a whole entity as indented JSON with Json.NET, not only the fields marked for auditing.
 * Dates are written in ISO format and as UTC, and null members are included. The delimited
 * overload is not supported.
 */
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Base;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Formatting;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers.Values
{
    public class AuditTrailJsonValueManager : AuditTrailValueManagerBase
    {
        /// <summary>
        /// One settings object is shared by every instance built without explicit settings, so
        /// changing it affects all of them.
        /// </summary>
        private static JsonSerializerSettings defaultSettings =
            new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateParseHandling = DateParseHandling.None,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                Formatting = Newtonsoft.Json.Formatting.Indented,
                NullValueHandling = NullValueHandling.Include
            };

        private JsonSerializerSettings settings;

        public AuditTrailJsonValueManager()
            : this(new DefaultColumnFormatter(), defaultSettings)
        {
        }

        public AuditTrailJsonValueManager(IColumnFormatter columnFormatter)
            : this(columnFormatter, defaultSettings)
        {
        }

        public AuditTrailJsonValueManager(IColumnFormatter columnFormatter, JsonSerializerSettings settings)
            : base(columnFormatter)
        {
            this.settings = settings;
        }

        public override string ToString(PersistentEntity persistentEntity)
        {
            // The output is the full serialized entity. No comparison with the memento is made.
            return JsonConvert.SerializeObject(persistentEntity, settings);
        }

        public override string ToString(PersistentEntity persistentEntity, string delimiter)
        {
            // Callers must use the one-argument overload. This one always throws.
            throw new NotSupportedException();
        }
    }
}
