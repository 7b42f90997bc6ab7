/*
 * Base for managers that turn a persistent entity into audit text. It holds the column formatter
 * that subclasses use to render single fields.
 */
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Formatting;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers.Base
{
    public abstract class AuditTrailValueManagerBase : IAuditTrailValueManager
    {
        /// <summary>
        /// Text a subclass can return when an entity has no fields marked for auditing.
        /// </summary>
        protected const string NO_FIELDS_TO_AUDIT = "No fields tagged for auditing.";

        protected IColumnFormatter columnFormatter;

        public AuditTrailValueManagerBase()
            : this(new DefaultColumnFormatter())
        {
        }

        public AuditTrailValueManagerBase(IColumnFormatter columnFormatter)
        {
            this.columnFormatter = columnFormatter;
        }
        
        public abstract string ToString(PersistentEntity persistentEntity);

        public abstract string ToString(PersistentEntity persistentEntity, string delimiter);

        /// <summary>
        /// If the field was set to null, it is replaced here with a DefaultColumnFormatter, so
        /// readers never get null.
        /// </summary>
        public IColumnFormatter ColumnFormatter
        {
            get
            {
                if (columnFormatter == null)
                {
                    columnFormatter = new DefaultColumnFormatter();
                }

                return columnFormatter;
            }
        }
    }
}
