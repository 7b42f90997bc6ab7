/*
 * Wraps a business-layer job definition parameter so service-layer callers can read and edit it; a
 * parameter holds a name, a type, a value, the owning job definition and the IsOut and IsRef
 * flags. Every property reads and writes straight through to the wrapped object. Implicit
 * conversions move between the wrapper and the business type, mapping null to null, and
 * ShSlJobDefinition.Parameters relies on them to wrap and unwrap each element of its list.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Shared.ServiceLayer.Objects
{
    /// <summary>
    /// SlJobDefinitionParameters implementation.
    /// </summary>
    public class ShSlJobDefinitionParameters : SlObject<ShJobDefinitionParameters>, ISinglePrimaryKeyEntity, IJobDefinitionParameters
    {
        #region properties

        #region Pk

        /// <summary>
        /// The job parameters unique identifier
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
        /// The parameter's name 
        /// </summary>
        public System.String Name
        {
            get
            {
                return Target.Name;
            }
            set
            {
                Target.Name = value;
            }
        }

        /// <summary>
        /// The parameter's type 
        /// </summary>
        public System.String Type
        {
            get
            {
                return Target.Type;
            }
            set
            {
                Target.Type = value;
            }
        }

        /// <summary>
        /// The parameter's value 
        /// </summary>
        public System.String Value
        {
            get
            {
                return Target.Value;
            }
            set
            {
                Target.Value = value;
            }
        }


        /// <summary>
        /// The Job Definition linked to
        /// </summary>
        public System.Int32 JobDefinitionId
        {
            get
            {
                // Stored apart from JobDefinition on this wrapper; the two setters write different
                // members of the wrapped object.
                return Target.JobDefinitionId;
            }
            set
            {
                Target.JobDefinitionId = value;
            }
        }

        public IJobDefinition JobDefinition
        {
            get
            {
                // Unlike ShSlJobDefinition.Parameters, this passes the object through without
                // converting it. The getter returns whatever IJobDefinition the wrapped object
                // holds, which need not be a service-layer wrapper, and the setter stores any
                // implementation as given.
                return Target.JobDefinition;
            }
            set
            {
                Target.JobDefinition = value;
            }
        }

        public System.Boolean IsOut
        {
            get
            {
                return Target.IsOut;
            }
            set
            {
                Target.IsOut = value;
            }
        }

        public System.Boolean IsRef
        {
            get
            {
                return Target.IsRef;
            }
            set
            {
                Target.IsRef = value;
            }
        }

        #endregion


        #region constructors

        /// <summary>
        /// JobDefinitionParameters constructor.
        /// </summary>
        public ShSlJobDefinitionParameters() :
                base()
        {
        }


        /// <summary>
        /// JobDefinitionParameters constructor.
        /// </summary>
        /// <param name="id">Primary Key column Id</param>
        public ShSlJobDefinitionParameters(System.Int32 id) :
                base(id)
        {
        }


        /// <summary>
        /// Wraps an existing business parameter; the implicit conversion below creates wrappers
        /// through this constructor.
        /// </summary>
        protected internal ShSlJobDefinitionParameters(ShJobDefinitionParameters jobDefinitionParameters) :
                base(jobDefinitionParameters)
        {
        }

        #endregion


        #region casting

        /// <summary>
        /// Returns the wrapped instance itself. The ShSlJobDefinition.Parameters setter uses this
        /// to store the very business objects the caller's wrappers hold.
        /// </summary>
        public static implicit operator ShJobDefinitionParameters(ShSlJobDefinitionParameters slJobDefinitionParameters)
        {
            if ((slJobDefinitionParameters != null))
                return slJobDefinitionParameters.Target;
            else
                return null;
        }

        /// <summary>
        /// Creates a new wrapper on each call, which is why each read of
        /// ShSlJobDefinition.Parameters returns fresh wrapper objects.
        /// </summary>
        public static implicit operator ShSlJobDefinitionParameters(ShJobDefinitionParameters jobDefinitionParameters)
        {
            if ((jobDefinitionParameters != null))
                return new ShSlJobDefinitionParameters(jobDefinitionParameters);
            else
                return null;
        }

        #endregion
    }
}
