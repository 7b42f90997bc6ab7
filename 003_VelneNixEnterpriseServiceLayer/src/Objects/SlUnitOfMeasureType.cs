/*
 * Wraps a unit of measure type, made up of a name and a deletion flag, and exposes its create and
 * archive operations. Each operation returns this class's ValidationResult and hands back messages
 * through an out list filled by the business object.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Derives from SlAuditBase but, unlike the neighbouring wrappers, does not implement
    /// ISinglePrimaryKeyEntity.
    /// </summary>
    public class SlUnitOfMeasureType : SlAuditBase<UnitOfMeasureType>
    {
        #region [ Auxiliar Enumetators ]

        public enum ValidationResult
        {
            Error,
            NameNotUnique,
            Success
        }

        #endregion
        #region [ Properties ]

        public int Id => Target.Id;

        /// <summary>
        /// A Name that is missing or longer than 1024 characters fails only when data-annotation
        /// validation is run. The setter itself forwards any value, null included.
        /// </summary>
        [StringLength(1024)]
        [Required]
        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        #endregion

        #region [ Constructors ]
        public SlUnitOfMeasureType() { }
        public SlUnitOfMeasureType(int id) : base(id) { }
        /// <summary>
        /// This constructor is public, unlike the protected internal ones in the other wrappers, so
        /// any caller can wrap an existing UnitOfMeasureType directly.
        /// </summary>
        public SlUnitOfMeasureType(UnitOfMeasureType blObject) : base(blObject) { }
        #endregion

        #region [ Methods ]

        /// <summary>
        /// The messages list comes straight from Target.Create, and the result passes through
        /// EnumMap.ByName rather than a cast.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Archive follows the same path as Create and returns the same ValidationResult enum,
        /// including NameNotUnique.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

        #endregion

        #region [ Implicit Converters ]

        public static implicit operator UnitOfMeasureType(SlUnitOfMeasureType slObject) =>
            slObject == null ? null : slObject.Target;

        public static implicit operator SlUnitOfMeasureType(UnitOfMeasureType blObject) =>
            blObject == null ? null : new SlUnitOfMeasureType(blObject);

        #endregion
    }
}
