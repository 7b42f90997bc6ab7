/*
 * Exercises two file managers on entity directories under one temporary root. The root is unique
 * to each test instance and deleted in Dispose. StandardFileManager is called directly to upload
 * text, attach it (a move into AttachedDocuments under a size limit in megabytes), download,
 * delete, and copy a temporary upload into an entity directory. StaticProxy.FileManager is the
 * shared layer's manager. It is used to check which uploads pass its extension, signature and
 * file-count checks, and that an upload marked attached lands in AttachedDocuments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Shared.StorageManagers.Managers;
using Xunit;

namespace VelneNix.Tests.Shared
{
    /// <summary>
    /// An entity's files: a directory with the entity's documents and an AttachedDocuments
    /// directory for those attached to it, filled from a temporary upload directory.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class FileManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test has its own root and leaves
        /// nothing behind for the others.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "velnenix-files-" + Guid.NewGuid().ToString("N"));
        private readonly StandardFileManager files = new StandardFileManager();

        public FileManagerTests()
        {
            // Applies the shared settings before any test uses StaticProxy.FileManager or its
            // configured checks.
            SharedSettings.Use();
        }

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        [Fact]
        public void DocumentIsAttachedFoundAndDeleted()
        {
            var entity = Path.Combine(root, "Order", "7");
            Assert.Equal(FileUploadValidationResult.Success, files.UploadFile("quote", "quote.txt", entity, -1, out _, out _));

            // Attaching moves the file into the entity's AttachedDocuments directory, here with a
            // limit of 10 megabytes.
            Assert.Equal(FileMoveValidationResult.Success, files.ChangeAttachedStatus("quote.txt", entity, true, 10, out _));
            Assert.Equal(FileDownloadValidationResult.Success, files.DownloadFile("quote.txt", entity, out string fullPath, out _));
            Assert.Equal(Path.Combine(entity, "AttachedDocuments", "quote.txt"), fullPath);

            // wasAttached reports that the deleted file came from AttachedDocuments, and the
            // download afterwards shows it is gone.
            Assert.Equal(FileDeleteValidationResult.Success, files.DeleteFile("quote.txt", entity, out bool wasAttached, out _));
            Assert.True(wasAttached);
            Assert.Equal(FileDownloadValidationResult.FileNotExists, files.DownloadFile("quote.txt", entity, out _, out _));
        }

        [Fact]
        public void AttachingBeyondTheSizeLimitIsRefused()
        {
            var entity = Path.Combine(root, "Order", "8");
            // The limit is in megabytes.
            files.UploadFile(new string('x', 1100 * 1024), "big.txt", entity, -1, out _, out _);
            files.UploadFile("small", "small.txt", entity, -1, out _, out _);
            // The result here is not checked. What counts is that big.txt now fills
            // AttachedDocuments past the limit used below.
            files.ChangeAttachedStatus("big.txt", entity, true, 1, out _);

            Assert.Equal(FileMoveValidationResult.DirectorySizeLimitBreached, files.ChangeAttachedStatus("small.txt", entity, true, 1, out _));
            // The refused file is not moved; it stays in the entity directory.
            Assert.True(File.Exists(Path.Combine(entity, "small.txt")));
        }

        [Fact]
        public void TemporaryUploadsMoveToTheEntityDirectory()
        {
            var upload = Guid.NewGuid();
            var entity = Path.Combine(root, "Invoice", "3");
            // The name arrives with a full path, and the test expects only "invoice.pdf" to reach
            // the entity directory and the copied list.
            files.UploadTempFile(new FileMetadata { FileName = @"C:\scans\invoice.pdf", Bytes = Encoding.ASCII.GetBytes("%PDF") }, upload, root, 5, out _);

            var copied = new List<FileMetadata>();
            Assert.Equal(FileMoveValidationResult.Success, files.CopyFromTempToEntityDirectory(upload, root, entity, ref copied, out _));

            Assert.Equal("invoice.pdf", Assert.Single(copied).FileName);
            Assert.True(File.Exists(Path.Combine(entity, "invoice.pdf")));
            // After the copy, the upload's directory under root/Temp is expected to be gone.
            Assert.False(Directory.Exists(Path.Combine(root, "Temp", upload.ToString())));
        }

        /// <summary>
        /// The upload check of the shared layer: allowed extension (Client.config), file signature
        /// (Application.config), then the number of files already there.
        /// </summary>
        [Fact]
        public void UploadIsCheckedForTypeSignatureAndNumberOfFiles()
        {
            var entity = Path.Combine(root, "Supplier", "4");
            var fileManager = StaticProxy.FileManager;

            // The checks run in order: extension, then signature, then count. An .exe fails on
            // type; the same bytes under a .pdf name fail on signature.
            Assert.Equal(FileUploadValidationResult.InvalidFileType, fileManager.UploadFile(new FileMetadata { FileName = "run.exe", Bytes = new byte[] { 77, 90 } }, entity, -1, out _));
            Assert.Equal(FileUploadValidationResult.InvalidFileMagicNumbers, fileManager.UploadFile(new FileMetadata { FileName = "fake.pdf", Bytes = new byte[] { 77, 90 } }, entity, -1, out _));
            Assert.Equal(FileUploadValidationResult.Success, fileManager.UploadFile(new FileMetadata { FileName = "terms.pdf", Bytes = Encoding.ASCII.GetBytes("%PDF-1.4") }, entity, 2, out _));
            Assert.True(File.Exists(Path.Combine(entity, "terms.pdf")));
            // With a maximum of 2, terms.pdf and notes.txt fill the directory, so the third
            // upload, more.txt, is refused as TooManyFiles with the single message key shown.
            Assert.Equal(FileUploadValidationResult.Success, fileManager.UploadFile(new FileMetadata { FileName = "notes.txt", Bytes = Encoding.ASCII.GetBytes("any") }, entity, 2, out _));
            Assert.Equal(FileUploadValidationResult.TooManyFiles, fileManager.UploadFile(new FileMetadata { FileName = "more.txt", Bytes = Encoding.ASCII.GetBytes("any") }, entity, 2, out var messages));
            Assert.Equal(new[] { "MaxNumberOfFilesExceeded" }, messages);
        }

        [Fact]
        public void SpreadsheetsPassTheHostsSignatureCheck()
        {
            var entity = Path.Combine(root, "Supplier", "5");
            Assert.Equal(FileUploadValidationResult.Success, StaticProxy.FileManager.UploadFile(new FileMetadata { FileName = "prices.xlsx", Bytes = new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0x00 } }, entity, -1, out _));
            Assert.Equal(FileUploadValidationResult.Success, StaticProxy.FileManager.UploadFile(new FileMetadata { FileName = "prices.xls", Bytes = new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, 0x00 } }, entity, -1, out _));
        }

        [Fact]
        public void AttachedUploadIsStoredInANewEntitysAttachedDocuments()
        {
            var entity = Path.Combine(root, "Order", "9");
            // The entity directory does not exist yet, and an upload marked IsAttached is expected
            // to create it and go straight into AttachedDocuments.
            Assert.Equal(FileUploadValidationResult.Success, StaticProxy.FileManager.UploadFile(new FileMetadata { FileName = "quote.pdf", Bytes = Encoding.ASCII.GetBytes("%PDF-1.4"), IsAttached = true }, entity, -1, out _));
            Assert.True(File.Exists(Path.Combine(entity, "AttachedDocuments", "quote.pdf")));
        }
    }
}
