/*
 * Turns entities into audit text: the value manager renders a whole entity, optionally with a
 * delimiter, and the column formatter renders single column names and values.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;

namespace VelneNix.Shared.BusinessLayer.Audit.Interfaces
{
    public interface IAuditTrailValueManager
    {
        string ToString(PersistentEntity persistentEntity);
        string ToString(PersistentEntity persistentEntity, string delimiter);

        IColumnFormatter ColumnFormatter { get; }
    }

    public interface IColumnFormatter
    {
        string ColumnTemplate { get; }
        string NullString { get; }

        string NameToString(string className, string columnName);
        string ValueToString(object value, AuditableFieldAttribute.SpecialFormat format);
        /// <summary>
        /// Receives both the new and the old value and a newly-created flag, besides class, column
        /// and format.
        /// </summary>
        string ToFormattedString(object value, object oldValue, string className, string columnName, bool isObjectNowCreated, AuditableFieldAttribute.SpecialFormat format);
    }
}
