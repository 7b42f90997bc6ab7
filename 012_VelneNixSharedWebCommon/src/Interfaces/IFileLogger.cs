/*
 * Exposes a logger's full file path, read-only.
 */
namespace VelneNix.Shared.WebCommon.Interfaces
{
    public interface IFileLogger
    {
        string FullFilePath { get; }
    }
}
