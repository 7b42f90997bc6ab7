/*
 * Attaches a name string to its target; the name stays empty under the protected constructor and
 * can be changed afterwards.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    public class RelatedTypeAttribute : Attribute {
        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        private string name = string.Empty;

        protected RelatedTypeAttribute() { }
        public RelatedTypeAttribute(string name) : base() {
            this.name = name;
        }
    }
}
