/*
 * Builds a delimited list of changed fields by reflection. It takes the entity's non-public
 * instance fields that are marked with AuditableFieldAttribute, orders them by the attribute's
 * Order, and compares each one with the same field on the entity's Memento. Every field that
 * changed is rendered through the column formatter.
 */
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Base;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Formatting;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers.Values
{
    public class AuditTrailDefaultValueManager : AuditTrailValueManagerBase
    {
        public const string DEFAULT_DELIMITER = ";";

        /// <summary>
        /// Delimiter used by the one-argument ToString.
        /// </summary>
        private string delimiter;

        public AuditTrailDefaultValueManager()
            : this(new DefaultColumnFormatter(), DEFAULT_DELIMITER)
        {
        }

        public AuditTrailDefaultValueManager(IColumnFormatter columnFormatter)
            : this(columnFormatter, DEFAULT_DELIMITER)
        {
        }

        public AuditTrailDefaultValueManager(IColumnFormatter columnFormatter, string delimiter)
        {
            // The base parameterless constructor has already run and created a default formatter,
            // which is replaced here. A null argument falls back to a default formatter again when
            // ColumnFormatter is read.
            this.columnFormatter = columnFormatter;
            this.delimiter = delimiter;
        }

        public override string ToString(PersistentEntity persistentEntity)
        {
            return ToString(persistentEntity, delimiter);
        }

        public override string ToString(PersistentEntity persistentEntity, string delimiter)
        {
            // Public fields and properties are never returned by this lookup, so only non-public
            // instance fields can be audited.
            FieldInfo[] fields = persistentEntity.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

            FieldInfo[] fieldsToAudit = fields.Where(field => field.GetCustomAttribute<AuditableFieldAttribute>() != null).ToArray();

            if (fieldsToAudit == null || fieldsToAudit.Length == 0)
            {
                return NO_FIELDS_TO_AUDIT;
            }
            
            StringBuilder strBuilder = new StringBuilder();
            bool first = true;
            foreach (FieldInfo field in fieldsToAudit.OrderBy(field => field.GetCustomAttribute<AuditableFieldAttribute>().Order))
            {
                object currentValue = field.GetValue(persistentEntity);
                object oldValue = null;
                if (persistentEntity.Memento != null)
                {
                    // The memento must be of a type that declares the field, since the same
                    // FieldInfo reads it.
                    oldValue = field.GetValue(persistentEntity.Memento);
                }

                // Empty strings count as null, so a change from "" to null, or the reverse, is not
                // reported.
                if (oldValue is string && (string)oldValue == string.Empty)
                {
                    oldValue = null;
                }
                
                if (currentValue is string && (string)currentValue == string.Empty)
                {
                    currentValue = null;
                }

                // Fields that are null both before and after are skipped.
                if (currentValue != null || oldValue != null)
                {
                    // A value equal to its old one is skipped: 5 and 5 produce nothing. A value
                    // cleared to null is always reported.
                    if (currentValue == null || !currentValue.Equals(oldValue))
                    {
                        // The delimiter is placed only between entries: three changes give
                        // "a;b;c", with no trailing delimiter.
                        if (!first)
                        {
                            strBuilder.Append(delimiter);
                        }
                        else
                        {
                            first = false;
                        }

                        AuditableFieldAttribute.SpecialFormat format = field.GetCustomAttribute<AuditableFieldAttribute>().Format;

                        // With no memento, the entity counts as newly created, so every non-null
                        // tagged field is listed with the created template.
                        strBuilder.Append(ColumnFormatter.ToFormattedString(currentValue, oldValue, persistentEntity.GetType().Name, field.Name, persistentEntity.Memento == null, format));
                    }
                }
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// This returns the constant, whatever delimiter was passed to the constructor.
        /// </summary>
        public string Delimiter { get { return DEFAULT_DELIMITER; } }
    }
}
