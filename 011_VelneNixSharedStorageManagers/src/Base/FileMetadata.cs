/*
 * Describes one stored file: its name, directory, size, attachment and update flags and optional
 * contents, with the name's stem and extension derived from FileName on each read.
 */
using System.IO;

namespace VelneNix.Shared.StorageManagers.Base
{
    public class FileMetadata
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public int FileSize { get; set; }
        public bool IsAttached { get; set; }

        public string FilenameWithoutExt
        {
            get { return Path.GetFileNameWithoutExtension(FileName); }
        }

        public string Extension
        {
            get { return Path.GetExtension(FileName); }
        }

        public bool IsUpdated { get; set; }
        public byte[] Bytes { get; set; }
    }
}
