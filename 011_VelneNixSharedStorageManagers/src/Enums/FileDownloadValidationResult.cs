namespace VelneNix.Shared.StorageManagers.Enums
{
    public enum FileDownloadValidationResult
    {
        /// <summary>
        /// The zero value is the default of the type, so an unassigned result reads as
        /// FileNotExists, not Success.
        /// </summary>
        FileNotExists = 0,
        Success = 1,
        Error = 2,
        /// <summary>
        /// The file name points outside the entity's directory.
        /// </summary>
        AccessForbidden = 3
    }
}
