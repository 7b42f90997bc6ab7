/*
 * Attaches a name to its target; the public constructor sets it, the protected one leaves it
 * empty.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    public class VirtualColumnAttribute : Attribute {
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }

        private string name = string.Empty;

        protected VirtualColumnAttribute() { }
        public VirtualColumnAttribute(string name) : base() {
            this.name = name;
        }
    }
}
