/*
 * Turns the members of an enum type into a SQL CASE expression that maps each stored integer in a
 * column to the member's localized text, so queries can sort by the localized label.
 */
using System;
using System.Linq;
using System.Text;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Shared.WebCommon.Enums {
    public static class OrderByEnum {
        public static string GetOrderByLocalizedEnumValuesSQLQuery<T>(string columnName) where T : struct, IConvertible {
            if (columnName == null) {
                throw new ArgumentNullException("columnName");
            }

            if (string.IsNullOrWhiteSpace(columnName)) {
                throw new ArgumentException("columnName parameter is empty!");
            }

            if (!typeof(T).IsEnum) throw new ArgumentException("T must be an enumerated type!");

            var enumValues = Enum.GetValues(typeof(T)).Cast<T>();

            var caseStatement = new StringBuilder();

            foreach (T value in enumValues) {
                var localizedText = EnumExtensions.ToLocalizedString((object)value as Enum);
                // Each member adds a branch; for column Status, value 2 and text Kid's this
                // appends " when Status=2 then 'Kid''s'", doubling quotes for the SQL literal.
                caseStatement.AppendFormat(" when {0}={1} then '{2}'", columnName, value.ToInt32(System.Globalization.CultureInfo.InvariantCulture).ToString(), localizedText?.Replace("'", "''"));
            }

            // An enum with no members returns an empty string instead of a bare case end.
            if (caseStatement.Length > 0) {
                caseStatement.Insert(0, "case");
                caseStatement.Append(" end");
            }

            return caseStatement.ToString();
        }
    }
}
