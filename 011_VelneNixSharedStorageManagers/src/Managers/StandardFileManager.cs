/*
 * Stores, finds, moves and lists files on the local file system for an entity folder, where each
 * file sits either directly in the folder or in an "AttachedDocuments" subfolder that marks it as
 * attached. Uploads first go to a scratch area, Temp/{guid} under a root path, which mirrors the
 * same two-level layout. CopyFromTempToEntityDirectory then moves that area into the permanent
 * entity folder and deletes it. Most operations catch exceptions and report them through a result
 * enum plus an out list of messages, which stays null on success. Separate helpers open and save
 * NPOI Excel workbooks, count and size files, attach files to a MailMessage, and copy or move
 * whole directory trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Shared.StorageManagers.Interfaces;

namespace VelneNix.Shared.StorageManagers.Managers
{
    /// <summary>
    /// Every path-based method checks the entity folder before its AttachedDocuments subfolder, so
    /// when a name exists in both, the root copy wins for download and delete.
    /// </summary>
    public class StandardFileManager : IFileManager
    {
        /// <summary>
        /// Folder name under the caller's root path that holds one scratch folder per upload
        /// session, named by the session Guid.
        /// </summary>
        private const string TEMP_KEYWORD = "Temp";
        /// <summary>
        /// Subfolder name whose presence in a path is what makes a file count as attached; no
        /// separate flag is stored on disk.
        /// </summary>
        private const string ATTACHED_DOCUMENTS_KEYWORD = "AttachedDocuments";

        /// <summary>
        /// Returns the file's whole content as an in-memory stream positioned at 0, trying the root
        /// location first and then the attached subfolder. Returns null when neither exists or when
        /// any exception occurs, so callers cannot tell a missing file from a read failure.
        /// </summary>
        public async Task<Stream> DownloadFile(string fileName, string filePath)
        {
            try
            {
                var entityPath = filePath;
                var attachedEntityPath = Path.Combine(entityPath, ATTACHED_DOCUMENTS_KEYWORD);
                Stream memStream = null;

                var rootEntityFilePath = Path.Combine(filePath, fileName);
                var attachedFilePath = Path.Combine(attachedEntityPath, fileName);

                if (File.Exists(rootEntityFilePath))
                {
                    memStream = await ReadToStream(rootEntityFilePath);
                }
                else if (File.Exists(attachedFilePath))
                {
                    memStream = await ReadToStream(attachedFilePath);
                }
                else
                {
                    return null;
                }

                // CopyToAsync leaves the memory stream's position at its end, so without this
                // rewind a caller reading the returned stream would get no bytes.
                memStream.Seek(0, SeekOrigin.Begin);

                return memStream;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the entire file into a new MemoryStream, so the caller gets the full content in
        /// memory and the file handle is released before returning. File.Open with only a FileMode
        /// requests read-write access without sharing, so a file held open elsewhere makes this
        /// throw.
        /// </summary>
        private static async Task<Stream> ReadToStream(string path)
        {
            Stream stream = new MemoryStream();

            using (FileStream SourceStream = File.Open(path, FileMode.Open))
            {
                await SourceStream.CopyToAsync(stream);
            }

            return stream;
        }

        /// <summary>
        /// Synchronous variant that only resolves the path and does not read the file. On Success,
        /// fullPath holds the root path or the attached path, whichever exists first; otherwise
        /// fullPath is null. validationMessages is filled only on Error.
        /// </summary>
        public FileDownloadValidationResult DownloadFile(string fileName, string filePath, out string fullPath, out List<string> validationMessages)
        {
            try
            {
                validationMessages = null;
                fullPath = Path.Combine(filePath, fileName);
                if (File.Exists(fullPath))
                    return FileDownloadValidationResult.Success;

                fullPath = Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD, fileName);
                if (File.Exists(fullPath))
                    return FileDownloadValidationResult.Success;

                fullPath = null;
                return FileDownloadValidationResult.FileNotExists;
            }
            catch (Exception ex)
            {
                fullPath = null;
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileDownloadValidationResult.Error;
            }
        }

        /// <summary>
        /// Same lookup as the path-based DownloadFile, but inside rootPath/Temp/{guid}. For
        /// example, root "D:\store", a guid and "a.pdf" resolve first to D:\store\Temp\{guid}\a.pdf
        /// and then to D:\store\Temp\{guid}\AttachedDocuments\a.pdf.
        /// </summary>
        public FileDownloadValidationResult DownloadTempFile(string fileName, Guid guidFilePath, string rootPath, out string fullPath, out List<string> validationMessages)
        {
            try
            {
                validationMessages = null;
                fullPath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), fileName);
                if (File.Exists(fullPath))
                    return FileDownloadValidationResult.Success;

                fullPath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), ATTACHED_DOCUMENTS_KEYWORD, fileName);
                if (File.Exists(fullPath))
                    return FileDownloadValidationResult.Success;

                fullPath = null;
                return FileDownloadValidationResult.FileNotExists;
            }
            catch (Exception ex)
            {
                fullPath = null;
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileDownloadValidationResult.Error;
            }
        }

        /// <summary>
        /// Writes file.Bytes into the entity folder and makes sure only one copy of the name
        /// remains: a non-attached upload deletes any attached copy, and an attached upload deletes
        /// any root copy. IsUpdated becomes true whenever an earlier copy existed in either place.
        /// </summary>
        public virtual FileUploadValidationResult UploadFile(FileMetadata file, string filePath, int maximalNumberOfFiles, out List<string> validationMessages)
        {
            // ValidateUpload runs outside the try block, so an exception thrown by an override
            // reaches the caller instead of becoming Error.
            var validationResult = ValidateUpload(file, filePath, maximalNumberOfFiles, out validationMessages);
            if (validationResult != FileUploadValidationResult.Success)
                return validationResult;

            try
            {
                var fileName = file.FileName;
                // Cuts everything up to the last backslash before Path.GetFileName, so a
                // client-supplied Windows path such as "C:\docs\a.pdf" becomes "a.pdf" even where
                // backslash is not a directory separator.
                var index = fileName.LastIndexOf("\\");
                if (index != -1)
                    fileName = fileName.Remove(0, index + 1);
                fileName = Path.GetFileName(fileName);

                var entityPath = filePath;
                var attachedEntityPath = Path.Combine(entityPath, ATTACHED_DOCUMENTS_KEYWORD);

                var rootEntityFilePath = Path.Combine(entityPath, fileName);
                var attachedFilePath = Path.Combine(attachedEntityPath, fileName);

                //Create directory if it doesn't exist
                if (!Directory.Exists(entityPath))
                    Directory.CreateDirectory(entityPath);

                // Non-attached branch: the target is the root file, and any attached file of the
                // same name is removed so the name does not exist in both places afterwards.
                if (!file.IsAttached)
                {
                    file.FilePath = rootEntityFilePath;
                    if (File.Exists(file.FilePath))
                        file.IsUpdated = true;

                    if (File.Exists(attachedFilePath))
                    {
                        File.Delete(attachedFilePath);
                        file.IsUpdated = true;
                    }
                }
                else
                {
                    // Attached branch: the root copy is removed, and the write target is switched
                    // to the attached path. The subfolder is created unconditionally because
                    // CreateDirectory does nothing when it already exists.
                    if (File.Exists(rootEntityFilePath))
                    {
                        File.Delete(rootEntityFilePath);
                        file.IsUpdated = true;
                    }

                    rootEntityFilePath = attachedFilePath;
                    Directory.CreateDirectory(attachedEntityPath);

                    if (File.Exists(attachedFilePath))
                    {
                        file.IsUpdated = true;
                        file.FilePath = attachedFilePath;
                    }
                }

                // Overwrites any existing file at the chosen target; nothing is written if an
                // earlier step threw.
                File.WriteAllBytes(rootEntityFilePath, file.Bytes);

                return FileUploadValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                // Unlike the other methods, this one reports the full exception text, including
                // the stack trace, not only the message.
                validationMessages.Add(ex.ToString());
                return FileUploadValidationResult.Error;
            }
        }

        /// <summary>
        /// Upload into the scratch folder rootPath/Temp/{guid}; validation receives that full
        /// folder path. The caller's IsAttached value is not used to pick the target here: the file
        /// goes to the root of the scratch folder unless a same-named file already sits in its
        /// attached subfolder.
        /// </summary>
        public virtual FileUploadValidationResult UploadTempFile(FileMetadata file, Guid guidFilePath, string rootPath, int maximalNumberOfFiles, out List<string> validationMessages)
        {
            validationMessages = null;
            var filePathFull = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString());
            var validationResult = ValidateUpload(file, filePathFull, maximalNumberOfFiles, out validationMessages);
            if (validationResult != FileUploadValidationResult.Success)
                return validationResult;

            try
            {
                var fileName = file.FileName;
                var index = fileName.LastIndexOf("\\");
                if (index != -1)
                    fileName = fileName.Remove(0, index + 1);
                fileName = Path.GetFileName(fileName);

                var entityPath = filePathFull;
                var attachedEntityPath = Path.Combine(entityPath, ATTACHED_DOCUMENTS_KEYWORD);

                var rootEntityFilePath = Path.Combine(entityPath, fileName);
                var attachedFilePath = Path.Combine(attachedEntityPath, fileName);

                //Create directory if it doesn't exist
                if (!Directory.Exists(entityPath))
                    Directory.CreateDirectory(entityPath);

                file.FilePath = rootEntityFilePath;
                if (File.Exists(rootEntityFilePath))
                    file.IsUpdated = true;

                // If an attached copy already exists, the upload overwrites it there and the
                // metadata is switched to attached. A re-upload therefore keeps the file's earlier
                // attached status, while the root copy, if any, is left in place.
                if (File.Exists(attachedFilePath))
                {
                    rootEntityFilePath = attachedFilePath;
                    file.IsAttached = true;
                    file.IsUpdated = true;
                    file.FilePath = attachedFilePath;
                }

                File.WriteAllBytes(rootEntityFilePath, file.Bytes);

                return FileUploadValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileUploadValidationResult.Error;
            }
        }

        /// <summary>
        /// Writes text content as a file and builds its metadata. This overload does not call
        /// ValidateUpload, and fileName is combined as given, with no path stripping. fileMetadata
        /// is null only if the exception happens before it is created.
        /// </summary>
        public virtual FileUploadValidationResult UploadFile(string fileContent, string fileName, string fileDirectoryPath, int maximalNumberOfFiles, out FileMetadata fileMetadata, out List<string> validationMessages)
        {
            validationMessages = null;
            fileMetadata = null;
            try
            {
                var filePath = Path.Combine(fileDirectoryPath, fileName);

                //Create directory if it doesn't exist
                if (!Directory.Exists(fileDirectoryPath))
                    Directory.CreateDirectory(fileDirectoryPath);

                fileMetadata = new FileMetadata
                {
                    FileName = fileName,
                    FilePath = filePath
                };

                if (File.Exists(filePath))
                    fileMetadata.IsUpdated = true;

                // Encoding.UTF8 writes a byte-order mark, so FileSize, which is read back from
                // disk afterwards, is three bytes larger than the encoded text. The cast to int
                // assumes the file is under 2 GB.
                File.WriteAllText(filePath, fileContent, Encoding.UTF8);
                fileMetadata.FileSize = (int)new FileInfo(filePath).Length;
                

                return FileUploadValidationResult.Success;
            }
            catch(Exception ex)
            {
                validationMessages = new List<string> { ex.Message };
                return FileUploadValidationResult.Error;
            }           
        }

        /// <summary>
        /// Deletes the root copy if present, else the attached copy, and reports through isAttached
        /// which one was removed. If both exist, only the root copy is deleted in one call.
        /// isAttached stays false for FileNotExists and Error.
        /// </summary>
        public virtual FileDeleteValidationResult DeleteFile(string filename, string filePath, out bool isAttached, out List<string> validationMessages)
        {
            validationMessages = null;
            isAttached = false;

            try
            {
                if(File.Exists(Path.Combine(filePath, filename)))
                {
                    File.Delete(Path.Combine(filePath, filename));
                    return FileDeleteValidationResult.Success;

                }

                if(File.Exists(Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD, filename)))
                {
                    File.Delete(Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD, filename));
                    isAttached = true;
                    return FileDeleteValidationResult.Success;
                }

                return FileDeleteValidationResult.FileNotExists;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileDeleteValidationResult.Error;
            }
        }

        /// <summary>
        /// Same two-step delete inside rootPath/Temp/{guid}. The paths are built before the try
        /// block, so an invalid rootPath or filename throws to the caller instead of returning
        /// Error.
        /// </summary>
        public virtual FileDeleteValidationResult DeleteTempFile(string filename, Guid guidFilePath, string rootPath, out bool isAttached, out List<string> validationMessages)
        {
            validationMessages = null;
            isAttached = false;

            var filePath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), filename);
            var filePathAttached = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), ATTACHED_DOCUMENTS_KEYWORD, filename);

            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    return FileDeleteValidationResult.Success;
                }

                if (File.Exists(filePathAttached))
                {
                    File.Delete(filePathAttached);
                    isAttached = true;
                    return FileDeleteValidationResult.Success;
                }

                return FileDeleteValidationResult.FileNotExists;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileDeleteValidationResult.Error;
            }
        }

        /// <summary>
        /// Extension point called by both FileMetadata upload methods before writing. Any result
        /// other than Success stops the upload and is returned unchanged, together with the
        /// messages it sets.
        /// </summary>
        public virtual FileUploadValidationResult ValidateUpload(FileMetadata file, string filePath, int maximalNumberOfFiles, out List<string> validationMessages)
        {
            //Override in other managers for file validation
            validationMessages = null;
            
            return FileUploadValidationResult.Success;
        }

        /// <summary>
        /// Moves a file between the entity root and its attached subfolder: isAttached true moves
        /// root to attached, and false moves it back. maximumAttachedFilesSize is in megabytes:
        /// GetDirectorySize returns KB, and it is compared with the limit times 1024.
        /// </summary>
        public virtual FileMoveValidationResult ChangeAttachedStatus(string filename, string filePath, bool isAttached, int maximumAttachedFilesSize, out List<string> validationMessages)
        {
            validationMessages = null;

            try
            {
                var inPath = Path.Combine(filePath, filename);
                var outPath = Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD, filename);
                if (isAttached && File.Exists(inPath))
                {
                    //Check if dir size is too large
                    var dirPath = Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD);
                    // The limit is checked against the folder's current size, before the new file
                    // is added. Example: limit 5 gives 5120 KB, and a folder holding 6,000,000
                    // bytes measures 5859 KB, so the move is refused with
                    // DirectorySizeLimitBreached.
                    if (Directory.Exists(dirPath) && GetDirectorySize(dirPath) > maximumAttachedFilesSize * 1024)
                        return FileMoveValidationResult.DirectorySizeLimitBreached;

                    //Create directory if it doesn't exist
                    if (!Directory.Exists(dirPath))
                        Directory.CreateDirectory(dirPath);

                    //Move the file
                    File.Move(inPath, outPath);
                    // File.Move throws if a file of that name already exists in the destination,
                    // and the catch block then turns this into Error.
                    return FileMoveValidationResult.Success;
                }

                if (isAttached && !File.Exists(inPath))
                    return FileMoveValidationResult.FileNotExists;

                if (!isAttached && File.Exists(outPath))
                {
                    //Move the file
                    File.Move(outPath, inPath);
                    return FileMoveValidationResult.Success;
                }

                if (!isAttached && !File.Exists(outPath))
                    return FileMoveValidationResult.FileNotExists;

                // Only reached when the path checks change between the earlier tests, since the
                // four conditions above cover every combination of isAttached and file existence.
                return FileMoveValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileMoveValidationResult.Error;
            }
        }

        /// <summary>
        /// Temp-folder version of ChangeAttachedStatus with the same megabyte limit. When the file
        /// to move is not found, in either direction, it falls through to Success rather than
        /// FileNotExists.
        /// </summary>
        public virtual FileMoveValidationResult ChangeTempAttachedStatus(string filename, Guid guidFilePath, string rootPath, bool isAttached, int maximumAttachedFilesSize, out List<string> validationMessages)
        {
            validationMessages = null;

            try
            {
                var inPath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), filename);
                var dirPath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), ATTACHED_DOCUMENTS_KEYWORD);
                var outPath = Path.Combine(dirPath, filename);
                if (isAttached && File.Exists(inPath))
                {
                    //Check if dir size is too large
                    if (Directory.Exists(dirPath) && GetDirectorySize(dirPath) > maximumAttachedFilesSize * 1024)
                        return FileMoveValidationResult.DirectorySizeLimitBreached;

                    //Create directory if it doesn't exist
                    if (!Directory.Exists(dirPath))
                        Directory.CreateDirectory(dirPath);

                    //Move the file
                    File.Move(inPath, outPath);
                    return FileMoveValidationResult.Success;
                }

                if (!isAttached && File.Exists(outPath))
                {
                    //Move the file
                    File.Move(outPath, inPath);
                    return FileMoveValidationResult.Success;
                }

                return FileMoveValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileMoveValidationResult.Error;
            }
        }

        /// <summary>
        /// Copies a single file between folders, creating the destination folder on demand.
        /// File.Copy is called without overwrite, so an existing destination file causes an
        /// IOException, which is returned as Error.
        /// </summary>
        public virtual FileCopyValidationResult CopyFile(string filename, string filePathIn, string filePathOut, out List<string> validationMessages)
        {
            validationMessages = null;

            try
            {
                var inPath = Path.Combine(filePathIn, filename);
                var outPath = Path.Combine(filePathOut, filename);
                if (File.Exists(inPath))
                {
                    //Create directory if it doesn't exist
                    if (!Directory.Exists(filePathOut))
                        Directory.CreateDirectory(filePathOut);

                    //Copy the file
                    File.Copy(inPath, outPath);
                    return FileCopyValidationResult.Success;
                }

                return FileCopyValidationResult.FileNotExists;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileCopyValidationResult.Error;
            }
        }

        /// <summary>
        /// Finalises a temp upload session: moves the top-level files of Temp/{guid} into filePath
        /// and its attached files into filePath/AttachedDocuments, appends metadata for each to
        /// copiedFiles, then deletes the temp folder. A missing temp folder counts as Success with
        /// nothing added. copiedFiles must be non-null, or the first Add throws and the method
        /// returns Error.
        /// </summary>
        public FileMoveValidationResult CopyFromTempToEntityDirectory(Guid guidFilePath, string rootPath, string filePath, ref List<FileMetadata> copiedFiles, out List<string> validationMessages)
        {
            validationMessages = null;

            try
            {
                var inPath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString());
                var inPathAttached = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString(), ATTACHED_DOCUMENTS_KEYWORD);

                //Check if path exist
                if (!Directory.Exists(inPath))
                    return FileMoveValidationResult.Success;

                //Check if any files exist
                if (!Directory.Exists(filePath) && Directory.GetFiles(inPath, "*", SearchOption.AllDirectories).Count() > 0)
                    Directory.CreateDirectory(filePath);

                //Move temporary files to permanent storage
                var paths = Directory.GetFiles(inPath, "*", SearchOption.TopDirectoryOnly);
                // Each move throws if a file of the same name already exists in the destination.
                // Files moved before the failure stay moved, the temp folder is not deleted, and
                // copiedFiles keeps the entries added so far.
                foreach (var path in paths)
                {
                    var newPath = Path.Combine(filePath, Path.GetFileName(path));
                    var fileInfo = new FileInfo(path);

                    // After MoveTo, the FileInfo refers to the new location, so Name and Length
                    // below describe the moved file.
                    fileInfo.MoveTo(newPath);
                    copiedFiles.Add(new FileMetadata
                    {
                        FileName = fileInfo.Name,
                        FilePath = newPath,
                        FileSize = (int)fileInfo.Length,
                        IsAttached = false,
                        IsUpdated = false
                    });
                }

                //Move temporary attached files to permanent storage
                if (Directory.Exists(inPathAttached))
                {
                    // Only files directly in the attached subfolder are moved; other subfolders of
                    // the temp folder are removed with it by the recursive delete below.
                    var pathsAttached = Directory.GetFiles(inPathAttached, "*", SearchOption.TopDirectoryOnly);
                    if (pathsAttached.Length > 0)
                        Directory.CreateDirectory(Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD));

                    foreach (var path in pathsAttached)
                    {
                        var newPath = Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD, Path.GetFileName(path));
                        var fileInfo = new FileInfo(path);

                        fileInfo.MoveTo(newPath);
                        copiedFiles.Add(new FileMetadata
                        {
                            FileName = fileInfo.Name,
                            FilePath = newPath,
                            FileSize = (int)fileInfo.Length,
                            IsAttached = true,
                            IsUpdated = false
                        });
                    }
                }

                //Delete original temporary directory
                if (Directory.Exists(inPath))
                    Directory.Delete(inPath, true);

                return FileMoveValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileMoveValidationResult.Error;
            }
        }

        /// <summary>
        /// Lists the files in the entity root and in its attached subfolder, root files first.
        /// Returns an empty list when neither folder exists, and null, with messages, on any
        /// exception.
        /// </summary>
        public virtual List<FileMetadata> GetFiles(string filePath, string[] allowedFileTypes, out List<string> validationMessages)
        {
            validationMessages = null;

            try
            {
                var entityPath = filePath;
                var attachedEntityPath = Path.Combine(entityPath, ATTACHED_DOCUMENTS_KEYWORD);

                var files = new List<string>();
                if (Directory.Exists(entityPath))
                {
                    if (allowedFileTypes != null)
                    {
                        // Path.GetExtension includes the leading dot and the comparison ignores
                        // case, so allowedFileTypes must hold entries like ".pdf"; ".PDF" on disk
                        // then matches. A null array means no filter.
                        files = Directory.GetFiles(entityPath, "*.*", SearchOption.TopDirectoryOnly)
                            .Where(inS => allowedFileTypes.Contains(Path.GetExtension(inS), StringComparer.OrdinalIgnoreCase))
                            .ToList();
                    }
                    else
                    {
                        files = Directory.GetFiles(entityPath, "*.*", SearchOption.TopDirectoryOnly).ToList();
                    }
                }

                if (Directory.Exists(attachedEntityPath))
                {
                    if (allowedFileTypes != null)
                    {
                        files.AddRange(Directory.GetFiles(attachedEntityPath, "*.*", SearchOption.TopDirectoryOnly)
                            .Where(inS => allowedFileTypes.Contains(Path.GetExtension(inS), StringComparer.OrdinalIgnoreCase)
                        ).ToList());
                    }
                    else
                    {
                        files.AddRange(Directory.GetFiles(attachedEntityPath, "*.*", SearchOption.TopDirectoryOnly).ToList());
                    }
                }

                var result = new List<FileMetadata>();

                if (files.Count > 0)
                {
                    foreach (var file in files)
                    {
                        var fileInfo = new FileInfo(file);
                        // IsAttached is a substring test on the full path, so it is also true for
                        // root files when filePath itself contains "AttachedDocuments". FileSize
                        // is truncated to int.
                        result.Add(new FileMetadata
                        {
                            FileName = fileInfo.Name,
                            FilePath = file,
                            FileSize = (int)fileInfo.Length,
                            IsAttached = file.Contains(ATTACHED_DOCUMENTS_KEYWORD)
                        });
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Like GetFiles but reads only the attached subfolder, so every returned entry has
        /// IsAttached true. Returns an empty list when the subfolder is missing and null on error.
        /// </summary>
        public virtual List<FileMetadata> GetAttachedFiles(string filePath, string[] allowedFileTypes, out List<string> validationMessages)
        {
            validationMessages = null;

            try
            {
                var attachedEntityPath = Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD);

                var files = new List<string>();
                if (Directory.Exists(attachedEntityPath))
                {
                    if (allowedFileTypes != null)
                    {
                        files.AddRange(Directory.GetFiles(attachedEntityPath, "*.*", SearchOption.TopDirectoryOnly)
                            .Where(inS => allowedFileTypes.Contains(Path.GetExtension(inS), StringComparer.OrdinalIgnoreCase)
                        ).ToList());
                    }
                    else
                    {
                        files.AddRange(Directory.GetFiles(attachedEntityPath, "*.*", SearchOption.TopDirectoryOnly).ToList());
                    }
                }

                var result = new List<FileMetadata>();

                if (files.Count > 0)
                {
                    foreach (var file in files)
                    {
                        var fileInfo = new FileInfo(file);
                        result.Add(new FileMetadata
                        {
                            FileName = fileInfo.Name,
                            FilePath = file,
                            FileSize = (int)fileInfo.Length,
                            IsAttached = file.Contains(ATTACHED_DOCUMENTS_KEYWORD)
                        });
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return null;
            }
        }

        //Excel management
        public virtual IWorkbook CreateWorkbook(string fileName, string filePath)
        {
            // Loads a workbook from the existing file at filePath/fileName through NPOI's
            // WorkbookFactory; exceptions are not caught here.
            return WorkbookFactory.Create(Path.Combine(filePath, fileName));
        }

        public virtual IWorkbook CreateWorkbook(string fullFilePath)
        {
            return WorkbookFactory.Create(fullFilePath);
        }

        public virtual FileStream CreateFileStreamForRead(string fullFilePath)
        {
            // Read-only stream that requires the file to exist; the caller owns it and must
            // dispose it.
            return new FileStream(fullFilePath, FileMode.Open, FileAccess.Read);
        }

        public virtual byte[] CreateByteArray(string fullFilePath)
        {
            return File.ReadAllBytes(fullFilePath);
        }

        public virtual string GetAllTextFromFile(string fullFilePath)
        {
            return File.ReadAllText(fullFilePath);
        }

        public virtual XmlTextReader CreateXmlTextReader(string fullFilePath)
        {
            return new XmlTextReader(fullFilePath);
        }

        public virtual FileStream CreateFileStreamForWrite(string fullFilePath)
        {
            // FileMode.Create replaces any existing file, so anything already in it is lost once
            // the stream opens.
            return new FileStream(fullFilePath, FileMode.Create, FileAccess.Write);
        }

        /// <summary>
        /// Serialises the workbook to the given path, overwriting it, and closes the stream even if
        /// Write throws.
        /// </summary>
        public virtual void FlushWorkbook(string fullFilePath, IWorkbook workbook)
        {
            using (var fileStream = CreateFileStreamForWrite(fullFilePath))
            {
                workbook.Write(fileStream);
                fileStream.Close();
            }
        }

        /// <summary>
        /// The passed workbook is used only to choose the format. It is replaced by a new XSSF or
        /// HSSF workbook loaded from fullFilePath, and any other type is returned unchanged without
        /// reading the file.
        /// </summary>
        public IWorkbook FillWorkbook(string fullFilePath, IWorkbook workbook)
        {
            if (workbook is XSSFWorkbook)
            {
                using (var inputStream = CreateFileStreamForRead(fullFilePath))
                {
                    workbook = new XSSFWorkbook(inputStream);
                }
            }
            else if (workbook is HSSFWorkbook)
            {
                // Read data from template
                using (var inputStream = CreateFileStreamForRead(fullFilePath))
                {
                    workbook = new HSSFWorkbook(inputStream);
                }
            }

            return workbook;
        }

        /// <summary>
        /// Counts files directly in the folder plus those directly in its attached subfolder.
        /// Directory.GetFiles returns files only, so the subfolder itself is not counted, and a
        /// missing folder contributes 0. This does not catch exceptions.
        /// </summary>
        public virtual int GetNumberOfFiles(string path)
        {
            var filePath = path;
            var attachedFilePath = Path.Combine(filePath, ATTACHED_DOCUMENTS_KEYWORD);
            var numberOfFiles = 0;
            if (Directory.Exists(filePath))
                numberOfFiles = Directory.GetFiles(filePath).Count();

            if (Directory.Exists(attachedFilePath))
                numberOfFiles += Directory.GetFiles(attachedFilePath).Count();

            return numberOfFiles;
        }

        /// <summary>
        /// Total size of every file in the folder tree, in kilobytes. Integer division truncates:
        /// 1500 bytes gives 1 KB, and 1023 bytes gives 0.
        /// </summary>
        private long GetDirectorySize(string folderPath)
        {
            var directoryInfo = new DirectoryInfo(folderPath);
            return directoryInfo.EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(file => file.Length) / 1024; //Return value in KB
        }

        /// <summary>
        /// Adds attachments from three optional sources in order: file paths, FileMetadata paths,
        /// and named in-memory streams. The dictionary key is used as the attachment name. Null or
        /// empty sources are skipped. A missing file makes the Attachment constructor throw to the
        /// caller, after earlier attachments have been added.
        /// </summary>
        public void AddAttachmentsToEmailMessage(MailMessage mailMessage, IList<string> files, IList<FileMetadata> fileAttachments, Dictionary<string, MemoryStream> memoryAttachments)
        {
            //Add email attachments
            if (files != null && files.Count > 0)
                Array.ForEach(files.ToArray(), attachment => mailMessage.Attachments.Add(new Attachment(attachment)));

            if (fileAttachments != null && fileAttachments.Count > 0)
                Array.ForEach(fileAttachments.ToArray(), attachment => mailMessage.Attachments.Add(new Attachment(attachment.FilePath)));

            if (memoryAttachments != null && memoryAttachments.Count > 0)
                Array.ForEach(memoryAttachments.ToArray(), attachment => mailMessage.Attachments.Add(new Attachment(attachment.Value, attachment.Key)));
        }

        /// <summary>
        /// A path that does not exist counts as Success. Otherwise the folder and everything under
        /// it is deleted.
        /// </summary>
        public FileDeleteValidationResult DeleteDirectory(string path, out List<string> validationMessages)
        {
            validationMessages = null;
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);

                return FileDeleteValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileDeleteValidationResult.Error;
            }
        }

        /// <summary>
        /// Deletes the whole scratch folder for one session, Temp/{guid}, with the same rule that a
        /// missing folder is Success.
        /// </summary>
        public FileDeleteValidationResult DeleteTempDirectory(string rootPath, Guid guidFilePath, out List<string> validationMessages)
        {
            validationMessages = null;
            var filePath = Path.Combine(rootPath, TEMP_KEYWORD, guidFilePath.ToString());

            try
            {
                if (Directory.Exists(filePath))
                    Directory.Delete(filePath, true);

                return FileDeleteValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileDeleteValidationResult.Error;
            }
        }

        /// <summary>
        /// Wrapper that turns any exception from CopyAll into Error. Work already done is not
        /// undone, and copiedFiles keeps the entries added before the failure.
        /// </summary>
        public FileCopyValidationResult CopyDirectory(string directoryPath1, string directoryPath2, ref List<FileMetadata> copiedFiles, out List<string> validationMessages, bool removeSourceFiles = false)
        {
            validationMessages = null;

            try
            {
                CopyAll(new DirectoryInfo(directoryPath1), new DirectoryInfo(directoryPath2), ref copiedFiles, removeSourceFiles);

                return FileCopyValidationResult.Success;
            }
            catch (Exception ex)
            {
                validationMessages = new List<string>();
                validationMessages.Add(ex.Message);
                return FileCopyValidationResult.Error;
            }
        }

        /// <summary>
        /// Recursively copies, or with removeSourceFiles moves, the source tree into the target,
        /// and records each file it places. Source folders themselves are never deleted, even when
        /// files are moved.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target, ref List<FileMetadata> copiedFiles, bool removeSourceFiles = false)
        {
            // Compares full names ignoring case, so copying a folder onto itself returns
            // immediately instead of overwriting each file with itself.
            if (source.FullName.ToLower() == target.FullName.ToLower())
                return;

            //If source directory does't exist, return
            if (!Directory.Exists(source.FullName))
                return;

            // Check if the target directory exists, if not, create it.
            if (!Directory.Exists(target.FullName))
                Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                // The search covers the whole target tree, not just this level. A file is skipped
                // if its name exists anywhere below target: for example,
                // target/AttachedDocuments/a.pdf stops source/a.pdf from being copied into target.
                var existingFile = Directory.GetFiles(target.FullName, fi.Name, SearchOption.AllDirectories).FirstOrDefault();
                if(existingFile == null)
                {
                    var targetPath = Path.Combine(target.ToString(), fi.Name);
                    // Checks whole path segments, so only a folder named exactly
                    // "AttachedDocuments" on the target path marks the file attached. Example:
                    // target/AttachedDocuments/b.pdf gives true, and target/a.pdf gives false.
                    var isAttached = targetPath.Split(Path.DirectorySeparatorChar).Contains(ATTACHED_DOCUMENTS_KEYWORD);

                    if (removeSourceFiles)
                        fi.MoveTo(targetPath);
                    else
                        fi.CopyTo(targetPath, true);

                    copiedFiles.Add(new FileMetadata
                    {
                        FileName = fi.Name,
                        FileSize = (int)fi.Length,
                        FilePath = targetPath,
                        IsAttached = isAttached,
                        IsUpdated = false
                    });
                }


            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory returns the existing folder if it is already there, so the
                // recursion can merge into a target tree that already exists.
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir, ref copiedFiles, removeSourceFiles);
            }
        }
    }
}
