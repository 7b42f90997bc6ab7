/*
 * Holds a single path string, set by the only constructor and changeable through Path.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    public class UrlPathAttribute: Attribute {
        private string path;

        public string Path {
            get {
                return this.path;
            }
            set {
                this.path = value;
            }
        }

        public UrlPathAttribute(string path) : base() {
            this.path = path;
        }
    }
}
