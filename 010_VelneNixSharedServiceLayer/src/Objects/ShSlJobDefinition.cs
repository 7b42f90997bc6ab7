/*
 * Wraps a business-layer job definition, which names an assembly, namespace, class and method
 * together with a log level, a schedule link and parameters. Scalar properties pass straight
 * through to the wrapped object. Parameters and Schedule instead translate between business and
 * service-layer types on every read and write, so what they return are new wrappers rather than
 * the stored objects. The timing fields from Sec to EndDate are read-only here. Create, Update and
 * Archive delegate to the wrapped object and translate its numeric result into ValidationResult.
 */
namespace VelneNix.Shared.ServiceLayer.Objects
{
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;

    /// <summary>
    /// SlJobDefinition implementation.
    /// </summary>
    public class ShSlJobDefinition : SlAuditBase<ShJobDefinition>, ISinglePrimaryKeyEntity, IJobDefinition
    {
        /// <summary>
        /// Filled by numeric cast from the business layer, so order matters: NoPermissions 0, Error
        /// 1, Success 2. In ShSlDocument.ValidationResult the value 1 means AlreadyExist, so the
        /// two enums cannot be used in place of each other.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,

            Error,

            Success
        }

        #region data members

        /// <summary>
        /// scheduleMockup holds the business schedule from the most recent Schedule assignment, and
        /// scheduleSlMockup holds the wrapper built by the most recent Schedule read. Each access
        /// overwrites the matching field.
        /// </summary>
        private ShSchedule scheduleMockup;
        private ShSlSchedule scheduleSlMockup;

        #endregion

        #region properties

        #region Pk

        /// <summary>
        /// The job definition unique identifier
        /// </summary>
        public System.Int32 Id
        {
            get
            {
                return Target.Id;
            }
        }

        #endregion

        /// <summary>
        /// Job's definition name
        /// Size: 100
        /// </summary>
        [Required, StringLength(100)]
        public System.String Name
        {
            get
            {
                return Target.Name;
            }
            // The Required and StringLength(100) attributes are only checked when a
            // DataAnnotations validator runs over this object. This setter stores any value on the
            // wrapped object, including null or longer text, and the same holds for Assembly,
            // Namespace, Class and Method.
            set
            {
                Target.Name = value;
            }
        }

        /// <summary>
        /// The Assembly that contains the routine to execute
        /// Size: 100
        /// </summary>
        [Required, StringLength(100)]
        public System.String Assembly
        {
            get
            {
                return Target.Assembly;
            }
            set
            {
                Target.Assembly = value;
            }
        }

        /// <summary>
        /// The Namespace inside the Assembly with the routine to execute
        /// Size: 100
        /// </summary>
        [Required, StringLength(100)]
        public System.String Namespace
        {
            get
            {
                return Target.Namespace;
            }
            set
            {
                Target.Namespace = value;
            }
        }

        /// <summary>
        /// The class with the routine to execute
        /// Size: 100
        /// </summary>
        [Required, StringLength(100)]
        public System.String Class
        {
            get
            {
                return Target.Class;
            }
            set
            {
                Target.Class = value;
            }
        }

        /// <summary>
        /// The method name to execute
        /// Size: 100
        /// </summary>
        [Required, StringLength(100)]
        public System.String Method
        {
            get
            {
                return Target.Method;
            }
            set
            {
                Target.Method = value;
            }
        }

        /// <summary>
        /// The Log Level to use
        /// </summary>
        public System.String LogLevel
        {
            get
            {
                return Target.LogLevel;
            }
            set
            {
                Target.LogLevel = value;
            }
        }


        /// <summary>
        /// The schedule the job is linked to
        /// </summary>
        public System.Int32 ScheduleId
        {
            get
            {
                return Target.ScheduleId;
            }
            set
            {
                Target.ScheduleId = value;
            }
        }

        /// <summary>
        /// Active flag
        /// </summary>
        public System.Boolean IsActive
        {
            get
            {
                return Target.IsActive;
            }
            set
            {
                Target.IsActive = value;
            }
        }

        /// <summary>
        /// Archived flag
        /// </summary>
        public System.Boolean IsArchived
        {
            get
            {
                return Target.IsArchived;
            }
            set
            {
                Target.IsArchived = value;
            }
        }

        /// <summary>
        /// Sec through Month are read-only on this wrapper and come from the wrapped object as
        /// strings; no setter here changes them.
        /// </summary>
        public System.String Sec
        {
            get
            {
                return Target.Sec;
            }
        }

        public System.String Min
        {
            get
            {
                return Target.Min;
            }
        }

        public System.String Hour
        {
            get
            {
                return Target.Hour;
            }
        }

        public System.String Day
        {
            get
            {
                return Target.Day;
            }
        }

        public System.String DayOfWeek
        {
            get
            {
                return Target.DayOfWeek;
            }
        }

        public System.String Month
        {
            get
            {
                return Target.Month;
            }
        }

        public System.DateTime StartDate
        {
            get
            {
                return Target.StartDate;
            }
        }

        public System.Nullable<System.DateTime> EndDate
        {
            get
            {
                return Target.EndDate;
            }
        }

        public List<IJobDefinitionParameters> Parameters
        {
            get
            {
                // Builds a new list on each read, so adding to or removing from the returned list
                // does not change the job's parameters. To change them, assign a list through the
                // setter.
                List<IJobDefinitionParameters> iJobDefinitionParameters = new List<IJobDefinitionParameters>();
                foreach (IJobDefinitionParameters jobDefinitionParameter in this.Target.Parameters)
                {
                    // Each stored element must be a ShJobDefinitionParameters, or the explicit
                    // cast throws InvalidCastException. The implicit conversion then wraps it in a
                    // new ShSlJobDefinitionParameters, and a null element stays null.
                    ShSlJobDefinitionParameters slJobDefinitionParameters = (ShSlJobDefinitionParameters)(ShJobDefinitionParameters)jobDefinitionParameter;
                    iJobDefinitionParameters.Add(slJobDefinitionParameters);
                }
                return iJobDefinitionParameters;
            }
            set
            {
                // The value must not be null, because it is enumerated directly. The stored list
                // is replaced as a whole, not merged.
                List<IJobDefinitionParameters> shJobDefinitionParameters = new List<IJobDefinitionParameters>();
                foreach (IJobDefinitionParameters jobDefinitionParameter in value)
                {
                    // Each element must be a ShSlJobDefinitionParameters at run time, or the cast
                    // throws. The implicit conversion then unwraps it to the business object it
                    // holds, so the stored list refers to the same objects the caller's wrappers
                    // hold.
                    ShJobDefinitionParameters slJobDefinitionParameters = (ShJobDefinitionParameters)(ShSlJobDefinitionParameters)jobDefinitionParameter;
                    shJobDefinitionParameters.Add(slJobDefinitionParameters);
                }

                Target.Parameters = shJobDefinitionParameters;
            }
        }

        public ISchedule Schedule
        {
            get
            {
                // Converts the stored schedule to ShSchedule and then to the service-layer
                // wrapper. The stored schedule must be a ShSchedule, or the cast throws.
                this.scheduleSlMockup = (ShSlSchedule)(ShSchedule)Target.Schedule;
                return this.scheduleSlMockup;
            }
            set
            {
                // Only a ShSlSchedule can be assigned. Any other ISchedule implementation makes
                // the cast throw InvalidCastException before Target.Schedule is written.
                this.scheduleMockup = (ShSchedule)(ShSlSchedule)value;
                Target.Schedule = this.scheduleMockup;
            }
        }

        #endregion


        #region constructors

        /// <summary>
        /// JobDefinition constructor.
        /// </summary>
        public ShSlJobDefinition() :
                base()
        {
        }


        /// <summary>
        /// JobDefinition constructor.
        /// </summary>
        /// <param name="id">Primary Key column Id</param>
        public ShSlJobDefinition(System.Int32 id) :
                base(id)
        {
        }


        protected internal ShSlJobDefinition(BusinessLayer.Objects.ShJobDefinition jobDefinition) :
                base(jobDefinition)
        {
        }

        #endregion

        #region methods

        public ValidationResult Create(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Create(out validationMessages);
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Update(out validationMessages);
        }

        /// <summary>
        /// Uses the same numeric translation as Create and Update, so an Archive result of 0 reads
        /// as NoPermissions.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Archive(out validationMessages);
        }

        #endregion

        #region casting

        /// <summary>
        /// Returns the wrapped instance itself, not a copy.
        /// </summary>
        public static implicit operator BusinessLayer.Objects.ShJobDefinition(ShSlJobDefinition slJobDefinition)
        {
            if ((slJobDefinition != null))
                return slJobDefinition.Target;
            else
                return null;
        }

        public static implicit operator ShSlJobDefinition(BusinessLayer.Objects.ShJobDefinition jobDefinition)
        {
            if ((jobDefinition != null))
                return new ShSlJobDefinition(jobDefinition);
            else
                return null;
        }

        #endregion
    }
}
