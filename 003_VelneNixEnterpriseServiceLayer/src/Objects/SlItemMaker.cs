/*
 * Wraps an ItemMaker business entity that holds a name and a deleted flag. Create and Archive
 * return the business result as this class's ValidationResult, and neither raises a notification
 * even though the class derives from SlAuditBase. The constructor taking an ItemMaker is public,
 * so any caller can wrap an existing business object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlItemMaker : SlAuditBase<ItemMaker>
    {
        #region Methods

        public SlItemMaker()
        {
        }

        public SlItemMaker(int id) :
                base(id)
        {
        }

        public SlItemMaker(ItemMaker blObject) :
                base(blObject)
        {
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            // The business result goes through EnumMap.ByName rather than the numeric cast used in
            // the other wrappers, so Error, NameNotUnique and Success are not matched by casting
            // their numbers.
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

        /// <summary>
        /// A null wrapper converts to null; otherwise its Target is returned.
        /// </summary>
        public static implicit operator ItemMaker(SlItemMaker slObject)
        {
            return (null == slObject) ? null : slObject.Target;
        }

        public static implicit operator SlItemMaker(ItemMaker blObject)
        {
            return (null == blObject) ? null : new SlItemMaker(blObject);
        }

        #endregion

        #region Enums

        /// <summary>
        /// The validation result.
        /// </summary>
        public enum ValidationResult
        {
            Error,
            NameNotUnique,
            Success
        }

        #endregion

        #region Properties

        public int Id
        {
            get
            {
                return Target.Id;
            }
        }        

        /// <summary>
        /// Validation caps Name at 1024 characters and rejects null, but the setter itself forwards
        /// whatever value it is given.
        /// </summary>
        [StringLength(1024)]
        [Required]
        public string Name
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
        /// Settable directly, so marking the item deleted here does not go through Archive.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return Target.IsDeleted;
            }
            set
            {
                Target.IsDeleted = value;
            }
        }
            
        #endregion
    }
}
