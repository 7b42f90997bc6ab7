/*
 * Attribute holding a file path and a maximal number of files, both changeable after construction.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    public class FilePathAttibute :Attribute {
        private string path;
        private int maximalNumberOfFiles;

        public string Path {
            get {
                return this.path;
            }
            set {
                this.path = value;
            }
        }
        public int MaximalNumberOfFiles {
            get {
                return this.maximalNumberOfFiles;
            }
            set {
                this.maximalNumberOfFiles = value;
            }
        }

        /// <summary>
        /// When the second argument is omitted, maximalNumberOfFiles is -1.
        /// </summary>
        public FilePathAttibute(string path, int maximalNumberOfFiles = -1)
            : base() {
            this.path = path;
            this.maximalNumberOfFiles = maximalNumberOfFiles;
        }
    }
}
