/*
 * Declares the file-storage contract for entity directories and for temporary directories
 * identified by a Guid under a root path, whose methods mirror the entity ones. Most operations
 * report a result enum plus an out list of validation messages rather than a bare value. Files
 * uploaded to a temporary directory can be brought into an entity directory through
 * CopyFromTempToEntityDirectory. Further members open files as streams, bytes, text, XML or NPOI
 * workbooks and add attachments to mail messages.
 */
using NPOI.SS.UserModel;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Xml;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Shared.StorageManagers.Interfaces
{
    public interface IFileManager
    {
        /// <summary>
        /// Unlike the next overload, this one returns no result code or message list.
        /// </summary>
        Task<Stream> DownloadFile(string fileName, string filePath);
        FileDownloadValidationResult DownloadFile(string fileName, string filePath, out string fullPath, out List<string> validationMessages);
        FileDownloadValidationResult DownloadTempFile(string fileName, System.Guid guidFilePath, string rootPath, out string fullPath, out List<string> validationMessages);

        /// <summary>
        /// maximalNumberOfFiles is the cap behind the TooManyFiles result of the directory at
        /// filePath.
        /// </summary>
        FileUploadValidationResult UploadFile(FileMetadata fileMetadata, string filePath, int maximalNumberOfFiles, out List<string> validationMessages);
        /// <summary>
        /// This overload takes the content as a string and hands back the FileMetadata it builds
        /// through an out parameter.
        /// </summary>
        FileUploadValidationResult UploadFile(string fileContent, string fileName, string filePath, int maximalNumberOfFiles, out FileMetadata fileMetadata, out List<string> validationMessages);

        FileUploadValidationResult UploadTempFile(FileMetadata file, System.Guid guidFilePath, string rootPath, int maximalNumberOfFiles, out List<string> validationMessages);

        FileDeleteValidationResult DeleteFile(string filename, string filePath, out bool isAttached, out List<string> validationMessages);
        FileDeleteValidationResult DeleteDirectory(string path, out List<string> validationMessages);

        FileDeleteValidationResult DeleteTempFile(string filename, System.Guid guidFilePath, string rootPath, out bool isAttached, out List<string> validationMessages);
        FileDeleteValidationResult DeleteTempDirectory(string rootPath, System.Guid guidFilePath, out List<string> validationMessages);

        /// <summary>
        /// Takes the same inputs as the first UploadFile overload and returns the same result
        /// codes.
        /// </summary>
        FileUploadValidationResult ValidateUpload(FileMetadata file, string filePath, int maximalNumberOfFiles, out List<string> validationMessages);

        /// <summary>
        /// maximumAttachedFilesSize pairs with the DirectorySizeLimitBreached code of the returned
        /// enum.
        /// </summary>
        FileMoveValidationResult ChangeAttachedStatus(string filename, string filePath, bool isAttached, int maximumAttachedFilesSize, out List<string> validationMessages);

        FileMoveValidationResult ChangeTempAttachedStatus(string filename, System.Guid guidFilePath, string rootPath, bool isAttached, int maximumAttachedFilesSize, out List<string> validationMessages);

        FileCopyValidationResult CopyFile(string filename, string filePathIn, string filePathOut, out List<string> validationMessages);

        /// <summary>
        /// ref lets the implementation add to or replace the caller's copiedFiles list;
        /// removeParentFiles defaults to false.
        /// </summary>
        FileCopyValidationResult CopyDirectory(string directoryPath1, string directoryPath2, ref List<FileMetadata> copiedFiles, out List<string> validationMessages, bool removeParentFiles = false);

        /// <summary>
        /// Follows CopyDirectory's ref copiedFiles pattern but reports with
        /// FileMoveValidationResult.
        /// </summary>
        FileMoveValidationResult CopyFromTempToEntityDirectory(System.Guid guidFilePath, string rootPath, string filePath, ref List<FileMetadata> copiedFiles, out List<string> validationMessages);

        /// <summary>
        /// Overloads name the workbook either by file name plus directory or by one full path.
        /// </summary>
        IWorkbook CreateWorkbook(string fileName, string filePath);
        IWorkbook CreateWorkbook(string fullFilePath);
        FileStream CreateFileStreamForRead(string fullFilePath);
        byte[] CreateByteArray(string fullFilePath);
        string GetAllTextFromFile(string fullFilePath);
        XmlTextReader CreateXmlTextReader(string fullFilePath);

        FileStream CreateFileStreamForWrite(string fullFilePath);
        void FlushWorkbook(string fullFilePath, IWorkbook workbook);

        IWorkbook FillWorkbook(string fullFilePath, IWorkbook workbook);

        List<FileMetadata> GetFiles(string filePath, string[] allowedFileTypes, out List<string> validationMessages);

        List<FileMetadata> GetAttachedFiles(string filePath, string[] allowedFileTypes, out List<string> validationMessages);

        /// <summary>
        /// Returns a bare count with no validation messages, unlike GetFiles.
        /// </summary>
        int GetNumberOfFiles(string path);

        /// <summary>
        /// Takes three attachment sources: path strings, FileMetadata items and MemoryStreams keyed
        /// by string.
        /// </summary>
        void AddAttachmentsToEmailMessage(MailMessage mailMessage, IList<string> files, IList<FileMetadata> fileAttachments, Dictionary<string, MemoryStream> memoryAttachments);
    }
}
