/*
 * Holds an Excel column's name and its format string as two settable properties with no checks or
 * behaviour.
 */
namespace VelneNix.Shared.BusinessLayer.Utilities.Excel
{
    /// <summary>
    /// Stores an excel column descriptor.
    /// </summary>
    public class ExcelColumn
    {
        #region [ Private Fields ]

        private string columnName;
        private string columnFormat;

        #endregion

        #region [ Constructors ]

        /// <summary>
        /// Both values are stored exactly as given; null is accepted and the format text is not
        /// validated, so either property can also be replaced later through its setter.
        /// </summary>
        public ExcelColumn(string columnName, string columnFormat)
        {
            ColumnName = columnName;
            ColumnFormat = columnFormat;
        }

        #endregion

        #region [ Public Fields ]

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public string ColumnFormat
        {
            get { return columnFormat; }
            set { columnFormat = value; }
        }

        #endregion
    }
}
