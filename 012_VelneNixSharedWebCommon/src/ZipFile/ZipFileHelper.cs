/*
 * Packs a list of files into one zip archive written beside the first file and returns the
 * archive's path, or null for an empty list. The files are copied into a uniquely named temporary
 * folder, which is zipped and then removed. The originals can be deleted along the way.
 */
using VelneNix.Shared.WebCommon.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace VelneNix.Shared.WebCommon.ZipFile
{
    public static class ZipFileHelper
    {
        public static string CreateZipFileFromFiles(List<string> files, string zipFileName, bool deleteOriginalFiles)
        {
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            if (files.Count > 0)
            {
                // The temporary folder and the archive both go in the first file's directory.
                // Files from other folders are copied in by name only, so two files with the same
                // name make the copy throw.
                var fileFolder = Path.GetDirectoryName(files[0]);
                var tempDir = Guid.NewGuid().ToString();
                var tempFolder = Path.Combine(fileFolder, tempDir);

                IOHelper.CreateDirectory(tempFolder);
                foreach (var file in files)
                {
                    System.IO.File.Copy(file, Path.Combine(tempFolder, Path.GetFileName(file)));
                }

                if (string.IsNullOrEmpty(zipFileName))
                {
                    zipFileName = "archive.zip";
                }

                if (!Path.HasExtension(zipFileName))
                {
                    zipFileName += ".zip";
                }

                var zipFile = Path.Combine(fileFolder, zipFileName);
                var fileName = Path.GetFileNameWithoutExtension(zipFile);
                var i = 1;
                // While the chosen path exists and is locked, a counter is appended: a locked
                // report.zip becomes report2.zip, then report3.zip, stopping at report10000.zip.
                // An existing file that is not locked ends the search and is replaced.
                while (System.IO.File.Exists(zipFile) && IOHelper.IsFileLocked(zipFile) && i < 10000)
                {
                    i++;
                    zipFile = string.Format(@"{0}\{1}{2}.zip", Path.GetDirectoryName(zipFile), fileName, i);
                }

                // Any file at the chosen path is removed first, because CreateFromDirectory will
                // not overwrite one.
                IOHelper.DeleteFile(zipFile);

                // The originals can go before zipping, since the temporary copies hold their
                // contents.
                if (deleteOriginalFiles)
                {
                    foreach (var file in files)
                    {
                        IOHelper.DeleteFile(file);
                    }
                }

                System.IO.Compression.ZipFile.CreateFromDirectory(tempFolder, zipFile);
                Directory.Delete(tempFolder, true);
                // return information about zip
                return zipFile;
            }

            return null;
        }
    }
}
