/*
 * Base for service-layer wrappers of integration entities, adding the external reference fields to
 * SlAuditBase. Every property reads and writes straight through to the wrapped Target, so these
 * members hold no state of their own and changes land on the business entity at once. The
 * constructors only forward to the base: a new entity, one identified by id, or an existing entity
 * to wrap.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Base
{
    public abstract class SlIntegrationBase<T> : SlAuditBase<T> where T : IntegrationBase
    {
        public String ExternalReferenceValue
        {
            get
            {
                return Target.ExternalReferenceValue;
            }
            set
            {
                Target.ExternalReferenceValue = value;
            }
        }

        public EntityType Object
        {
            get
            {
                return Target.Object;
            }
            set
            {
                Target.Object = value;
            }
        }

        public ServiceLayer.Objects.SlExternalReference.IntegrationType Integration
        {
            get
            {
                return (Objects.SlExternalReference.IntegrationType)Target.Integration;
            }
            set
            {
                // The getter casts the stored enum by its number while the setter maps through
                // EnumMap.ByName, so both enums must agree in names and values for a value to read
                // back unchanged.
                Target.Integration = EnumMap.ByName<BusinessLayer.Objects.ExternalReference.IntegrationType>(value);
            }
        }

        public int? ExternalReferenceId
        {
            get
            {
                return Target.ExternalReferenceId;
            }
            set
            {
                Target.ExternalReferenceId = value;
            }
        }

        public ServiceLayer.Objects.SlExternalReference ExternalReference
        {
            get
            {
                return (ServiceLayer.Objects.SlExternalReference)Target.ExternalReference;
            }
            set
            {
                Target.ExternalReference = (ExternalReference)value;
            }
        }

        public SlIntegrationBase() : base() { }

        public SlIntegrationBase(int id) : base(id) { }

        protected internal SlIntegrationBase(T targetEntity) : base(targetEntity) { }
    }
}
