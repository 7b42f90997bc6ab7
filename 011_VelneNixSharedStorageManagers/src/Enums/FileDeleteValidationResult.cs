/*
 * Delete outcomes; an unset result defaults to FileNotExists, not Success.
 */
namespace VelneNix.Shared.StorageManagers.Enums
{
    public enum FileDeleteValidationResult
    {
        FileNotExists = 0,
        Success = 1,
        Error = 2,
    }
}
