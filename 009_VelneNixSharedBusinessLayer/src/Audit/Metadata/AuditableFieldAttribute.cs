/*
 * Field-level attribute carrying a numeric Order and a SpecialFormat choice, both fixed when the
 * attribute is constructed.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Metadata
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AuditableFieldAttribute : Attribute
    {
        #region Enumerations

        public enum SpecialFormat
        {
            None = 0,
            TimeZoneFullName = 1,
            UserRegionalSettings = 2
        }

        #endregion

        /// <summary>
        /// The default Order is int.MaxValue converted to float, which is 2147483648. Using float
        /// lets an explicit order sit between two others, such as 1.5.
        /// </summary>
        public AuditableFieldAttribute() : this(int.MaxValue, SpecialFormat.None)
        { }

        public AuditableFieldAttribute(float order, SpecialFormat format = SpecialFormat.None)
        {
            this.Order = order;
            this.Format = format;
        }

        public float Order
        {
            get;
            private set;
        }

        public SpecialFormat Format
        {
            get;
            private set;
        }
    }
}
