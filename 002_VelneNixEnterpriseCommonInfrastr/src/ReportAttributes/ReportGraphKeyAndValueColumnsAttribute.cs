/*
 * Attribute holding two arrays of column names for a report graph, one for the key columns and one
 * for the value columns. The constructor and setters store the given array references without
 * copying them.
 */
using System;

namespace VelneNix.Enterprise.Common.Infrastructure.ReportAttributes
{
    public class ReportGraphKeyAndValueColumnsAttribute : Attribute
    {
        private string[] keyColumns;
        private string[] valueColumns;

        public string[] KeyColumns
        {
            get => this.keyColumns;
            set => this.keyColumns = value;
        }

        public string[] ValueColumns
        {
            get => this.valueColumns;
            set => this.valueColumns = value;
        }

        public ReportGraphKeyAndValueColumnsAttribute(string[] keyColumns, string[] valueColumns)
        {
            this.keyColumns = keyColumns;
            this.valueColumns = valueColumns;
        }
    }
}
