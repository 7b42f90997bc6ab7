using System;
using System.Data;

namespace VelneNix.Shared.BusinessLayer.DAL
{
    public static class DataReaderExtensions
    {
        /// <summary>
        /// Whether the reader's result has a column of that name (case-insensitive), so optional
        /// columns can be read only where a procedure returns them.
        /// </summary>
        public static bool HasColumn(this IDataRecord reader, string columnName)
        {
            for (var i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
