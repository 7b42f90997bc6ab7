/*
 * Describes how a field maps to a column during import: its order, a resource key for the
 * localized header, whether it is required or an address, and a format string. The main
 * constructor turns a ColumnFormats choice into that string. It reads number formats from
 * ShConfigurationManager.Instance.Formatting each time an instance is built, which for attributes
 * happens when reflection reads them.
 */
using System;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    /// <summary>
    /// Only fields may carry it, at most once each.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ImportColumnAttribute: Attribute {
        public enum ColumnFormats {
            None,           // <- Формат не задан
            Text,           // <- Формат текстовый
            Decimal,        // <- Стоимость товаров
            ItemDecimal     // <- Число с дробной частью
        }

        private int order;
        private string resourceColumnName;
        /// <summary>
        /// A field counts as required unless told otherwise, matching the constructor's default.
        /// </summary>
        private bool requiredField = true;
        private bool isAddress;
        /// <summary>
        /// No constructor here sets ColumnName, so it stays null until assigned through the
        /// property.
        /// </summary>
        private string columnName;
        private string columnFormat;

        public int Order {
            get {
                return order;
            }
            set {
                order = value;
            }
        }

        public string ResourceColumnName {
            get {
                return this.resourceColumnName;
            }
            set {
                this.resourceColumnName = value;
            }
        }

        public bool RequiredField {
            get {
                return this.requiredField;
            }
            set {
                this.requiredField = value;
            }
        }

        public bool IsAddress {
            get {
                return this.isAddress;
            }
            set {
                this.isAddress = value;
            }
        }

        public string ColumnName {
            get {
                return this.columnName;
            }
            set {
                this.columnName = value;
            }
        }
        public string ColumnFormat {
            get {
                return this.columnFormat;
            }
            set {
                this.columnFormat = value;
            }
        }

        /// <summary>
        /// Sets only the order, so ResourceColumnName and ColumnFormat stay null.
        /// </summary>
        [Obsolete]
        public ImportColumnAttribute(int order) {
            this.Order = order;
        }

        public string LocalizedColumnName {
            get {			
                // Looked up again on every read, with ResourceColumnName as the key.
                return StaticProxy.Local.GetString("Model", 
                                                                         ResourceColumnName);	
            }		
        }
        public ImportColumnAttribute(int order,
                                     string resourceColumnName,
                                     bool required = true,
                                     ColumnFormats columnFormat = ColumnFormats.Text,
                                     bool address = false)
            : base() {

            Order = order;
            ResourceColumnName = resourceColumnName;
            RequiredField = required;
            IsAddress = address;

            // For example, Decimal copies DecimalFormat, ItemDecimal uses UnitPriceDecimalFormat
            // or DecimalFormat when that is null, Text gives "text", and None leaves ColumnFormat
            // null.
            if (columnFormat == ColumnFormats.Decimal) {
                ColumnFormat = ShConfigurationManager.Instance.Formatting.DecimalFormat;
            } else if (columnFormat == ColumnFormats.ItemDecimal) {
                ColumnFormat = ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat
                               ?? ShConfigurationManager.Instance.Formatting.DecimalFormat;
            } else if (columnFormat == ColumnFormats.Text) {
                ColumnFormat = "text";
            }
        }

        protected ImportColumnAttribute()
            : base() {
        }
    }
}
