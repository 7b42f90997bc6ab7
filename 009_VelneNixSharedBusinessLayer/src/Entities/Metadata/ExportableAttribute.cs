/*
 * Marks a member for export with a localization key and an order number; the display name is read
 * from the "Model" resource set through StaticProxy.Local on every access to LocalizedName.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    public class ExportableAttribute: Attribute {
        private string localizationKey = string.Empty;

        private int orderNumber = 0;

        public string LocalizationKey {
            get {
                return this.localizationKey;
            }
            set {
                this.localizationKey = value;
            }
        }

        /// <summary>
        /// There is no setter, so the order comes only from the public constructor and otherwise
        /// stays 0.
        /// </summary>
        public int OrderNumber {
            get {
                return this.orderNumber;
            }
        }

        public string LocalizedName {
            get {
                return StaticProxy.Local.GetString("Model",
                                                                         this.localizationKey);
            }
        }

        protected ExportableAttribute() { }

        public ExportableAttribute(string localizationKey,
                                   int orderNumber = 0)
            : base() {
            this.orderNumber = orderNumber;

            this.localizationKey = localizationKey;
        }
    }
}
