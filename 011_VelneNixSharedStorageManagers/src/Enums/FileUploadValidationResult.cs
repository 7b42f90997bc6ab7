namespace VelneNix.Shared.StorageManagers.Enums
{
    public enum FileUploadValidationResult
    {
        /// <summary>
        /// The zero value is the default of the type, so an unassigned result reads as
        /// InvalidFileType, not Success.
        /// </summary>
        InvalidFileType = 0,
        Success = 1,
        Error = 2,
        InvalidFileMagicNumbers = 3,
        /// <summary>
        /// The directory already holds the maximal number of files.
        /// </summary>
        TooManyFiles = 4
    }
}
