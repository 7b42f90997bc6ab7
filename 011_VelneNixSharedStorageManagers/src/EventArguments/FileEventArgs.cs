/*
 * Carries a file's name, size, path and attached and updated flags with the nested Operation kind,
 * mirroring FileMetadata without its bytes; Operation defaults to Upload.
 */
namespace VelneNix.Shared.StorageManagers.EventArguments
{
    public class FileEventArgs
    {
        public string FileName { get; set; }
        public int FileSize { get; set; }
        public string FilePath { get; set; }
        public FileOperation Operation { get; set; }
        public bool IsAttached { get; set; }
        public bool IsUpdated { get; set; }

        public enum FileOperation
        {
            Upload = 0,
            Delete = 1,
            Download = 2,
            Move = 3
        }
    }
}
