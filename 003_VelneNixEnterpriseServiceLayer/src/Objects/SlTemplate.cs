/*
 * Wraps a business-layer Template and forwards its name, container type, path and status flags to
 * Target. Create, Update and Archive each hand the work to the business object. When the result
 * matches Success, each one raises the matching base notification before returning, and a failed
 * call returns without notifying. The result is then mapped into the local ValidationResult
 * through EnumMap.ByName. Implicit conversions let callers switch freely between wrapper and
 * business object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlTemplate : SlObject<Template>, ISinglePrimaryKeyEntity
    {
        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        /// <summary>
        /// Required and limited to 100 characters by data annotations, the same limits as Name
        /// below.
        /// </summary>
        [Required]
        [StringLength(100)]
        public string ContainerType
        {
            get { return Target.ContainerType; }
            set { Target.ContainerType = value; }
        }

        [Required]
        [StringLength(100)]
        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        /// <summary>
        /// Optional, since there is no Required attribute, and capped at 400 characters.
        /// </summary>
        [StringLength(400)]
        public string Path
        {
            get { return Target.Path; }
            set { Target.Path = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        /// <summary>
        /// IsActive and IsDeleted are independent flags; this wrapper does not keep them consistent
        /// with each other.
        /// </summary>
        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        #endregion

        #region Ctors

        public SlTemplate()
        {
        }

        public SlTemplate(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Public, so any caller can wrap an existing Template directly.
        /// </summary>
        public SlTemplate(Template Template)
            : base(Template)
        {
        }

        #endregion

        #region Operators

        public static implicit operator Template(SlTemplate slObject)
        {
            return (slObject == null ? null : slObject.Target);
        }

        public static implicit operator SlTemplate(Template blObject)
        {
            return (blObject == null ? null : new SlTemplate(blObject));
        }


        #endregion

        #region Methods

        /// <summary>
        /// Success is converted to Template.ValidationResult by numeric value (2, the third member)
        /// for the comparison. So NotifyOnCreate fires only when the business result has value 2,
        /// and it fires before the result is mapped and returned.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            var validationResult = Target.Create(out validationMessages);

            if (validationResult == (Template.ValidationResult)ValidationResult.Success)
                base.NotifyOnCreate();

            return EnumMap.ByName<ValidationResult>(validationResult);
        }

        /// <summary>
        /// The same pattern as Create: NotifyOnUpdate runs only when the business update returns
        /// the value matching Success.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            var validationResult = Target.Update(out validationMessages);

            if (validationResult == (Template.ValidationResult)ValidationResult.Success)
                base.NotifyOnUpdate();

            return EnumMap.ByName<ValidationResult>(validationResult);
        }

        /// <summary>
        /// NotifyOnArchive runs only on the value matching Success; any other result is mapped and
        /// returned with no notification.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            var validationResult = Target.Archive(out validationMessages);

            if (validationResult == (Template.ValidationResult)ValidationResult.Success)
                base.NotifyOnArchive();

            return EnumMap.ByName<ValidationResult>(validationResult);
        }

        #endregion

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        public enum Error
        {
            None,
            Exception,
            TemplateDoesNotExist
        }
    }
}
