/*
 * Wraps common file-system steps: stripping invalid characters from a file name, emptying,
 * creating or deleting folders and files, and probing whether a file can be opened exclusively.
 * The folder and file methods rethrow any failure as a plain Exception whose message holds the
 * method name, the path and the full text of the original error. That original error is not kept
 * as the inner exception.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;

namespace VelneNix.Shared.WebCommon.IO
{
    public static class IOHelper
    {
        #region Public Methods

        public static string GetCleanFileName(string originalFileName)
        {
            // Every character from Path.GetInvalidFileNameChars is removed rather than replaced.
            // On Windows "a:b?.txt" becomes "ab.txt", and a name made only of invalid characters
            // becomes empty.
            return Path.GetInvalidFileNameChars().Aggregate(originalFileName, (current, c) => current.Replace(c.ToString(), string.Empty));
        }

        /// <summary>
        /// Empties the folder.
        /// </summary>
        /// <param name="path">The path.</param>
        public static void EmptyFolder(string path)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                foreach (FileInfo file in directory.GetFiles()) file.Delete();
                // Each subdirectory is emptied by recursion before its own Delete, since a
                // non-recursive Delete fails on a non-empty folder; the folder at path itself is
                // kept. A failure deep in the tree is wrapped once per level, so the message
                // nests.
                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    EmptyFolder(subDirectory.FullName);
                    subDirectory.Delete();
                }
            }
            catch (Exception ex)
            {
                string WhoAmI = MethodBase.GetCurrentMethod().Name;
                throw new Exception(String.Format("Failed to {0} {1} with error {2}.", WhoAmI, path, ex.ToString()));
            }
        }

        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public static void CreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                string WhoAmI = MethodBase.GetCurrentMethod().Name;
                throw new Exception(String.Format("Failed to {0} {1} with error {2}.", WhoAmI, path, ex.ToString()));
            }
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="path">The path.</param>
        public static void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                string WhoAmI = MethodBase.GetCurrentMethod().Name;
                throw new Exception(String.Format("Failed to {0} {1} with error {2}.", WhoAmI, path, ex.ToString()));
            }
        }

        public static bool IsFileLocked(string filePath)
        {
            FileInfo file = new FileInfo(filePath);
            FileStream stream = null;

            try
            {
                // FileShare.None makes the open fail while any other handle is open. The check
                // holds the file only briefly, and the answer can change right after it returns.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        #endregion
    }
}
