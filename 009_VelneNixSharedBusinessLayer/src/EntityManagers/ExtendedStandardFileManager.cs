/*
 * Validates uploaded files in three ordered steps: the extension must be on the allowed list, the
 * leading bytes must match a signature configured for that extension, and the target path must
 * hold fewer files than the limit. Signatures come from a comma-separated configuration string.
 * FileMagicNumbers parses that string into a static dictionary from extension to accepted hex
 * prefixes, and rebuilds it whenever the configured string differs from the one last parsed. Each
 * failed step returns its own result code with one localized message, and success leaves the
 * messages null.
 */
#region Using Directives

using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Shared.StorageManagers.Managers;

#endregion

namespace VelneNix.Shared.BusinessLayer.EntityManagers
{
  public class ExtendedStandardFileManager : StandardFileManager
  {
    #region Class Members

    private static Dictionary<string, List<string>> fileMagicNumbers;
    private static string previousFileMagicNumbersString;

    #endregion
    
    #region Properties

    public static Dictionary<string, List<string>> FileMagicNumbers
    {
      get
      {
        var currentFileMagicNumbersString =
          ShConfigurationManager.Instance.Application.FileMagicNumbersString;

        // Comparing with the last parsed string lets a configuration change take effect on the
        // next read; the cached dictionary is dropped here and rebuilt below.
        if (previousFileMagicNumbersString != currentFileMagicNumbersString)
        {
          fileMagicNumbers = null;
          previousFileMagicNumbersString = currentFileMagicNumbersString;
        }

        if (fileMagicNumbers == null)
        {
          fileMagicNumbers = new Dictionary<string, List<string>>();

          if (!string.IsNullOrWhiteSpace(currentFileMagicNumbersString))
          {
            var magicNumbersArray = currentFileMagicNumbersString.Split(',');

            if (magicNumbersArray.Length > 0)
            {
              foreach (var magicNumber in magicNumbersArray)
              {
                // Each entry has the form extension(hex), so ".abc(01-02)" gives key ".abc" with
                // prefix "01-02"; entries are not trimmed, and one without '(' is skipped.
                var separatorIndex = magicNumber.IndexOf('(');

                if (separatorIndex != -1)
                {
                  // Keys are lower-cased and must include the leading dot, because ValidateUpload
                  // looks them up with Path.GetExtension, which returns ".ext".
                  var fileType = magicNumber.Substring(0, separatorIndex).ToLower();
                  var hexCode = magicNumber.Substring(separatorIndex + 1).TrimEnd(')');

                  // A repeated extension adds another accepted prefix to its list instead of
                  // replacing the earlier one.
                  if (fileMagicNumbers.ContainsKey(fileType))
                  {
                    var hexCodesList = fileMagicNumbers[fileType];
                    hexCodesList.Add(hexCode);
                    fileMagicNumbers[fileType] = hexCodesList;
                  }
                  else
                  {
                    fileMagicNumbers.Add(fileType, new List<string> { hexCode });
                  }
                }
              }
            }
          }
        }

        return fileMagicNumbers;
      }
    }
    
    #endregion
    
    #region Public Methods

    public override FileUploadValidationResult ValidateUpload(FileMetadata file, string filePath, int maximalNumberOfFiles, out List<string> validationMessages)
    {
      validationMessages = null;

      if (ShConfigurationManager.Instance.General.AllowedFileTypes
            .Count(x => x == Path.GetExtension(file.FileName).ToLower()) == 0)
      {
        validationMessages = new List<string> { StaticProxy.Local.GetString("Shared", "InvalidFileUploaded") };
        return FileUploadValidationResult.InvalidFileType;
      }

      var fileBytes = file.Bytes;
      // BitConverter renders the bytes as upper-case hex pairs joined by dashes, so configured
      // prefixes must use that same form.
      var fileData = System.BitConverter.ToString(fileBytes);
      var fileExtension = Path.GetExtension(file.FileName).ToLower();
      var validFile = false;

      if (FileMagicNumbers.ContainsKey(fileExtension))
      {
        // An empty file gives an empty string and passes whenever its extension has an entry in
        // the signature map.
        if (fileData.Length == 0)
        {
          validFile = true;
        }

        if (!validFile)
        {
          var magicNumbers = FileMagicNumbers[fileExtension];

          foreach (var magicNumber in magicNumbers)
          {
            // A "*" entry accepts any content for that extension.
            if (magicNumber == "*")
            {
              validFile = true;
              break;
            }

            // 23 characters cover the first 8 bytes (8 pairs plus 7 dashes), so a configured
            // prefix longer than 8 bytes can never match.
            var code = fileData.Substring(0, System.Math.Min(23, fileData.Length));

            if (code.StartsWith(magicNumber))
            {
              validFile = true;
              break;
            }
          }
        }
      }

      // An extension that passes the allowed list but has no signature entry also ends here,
      // because validFile was never set.
      if (!validFile)
      {
        validationMessages = new List<string> { StaticProxy.Local.GetString("Shared", "InvalidFileUploaded") };
        return FileUploadValidationResult.InvalidFileMagicNumbers;
      }

      // -1 turns the limit off; otherwise the upload is refused once the existing count reaches
      // the maximum, so a maximum of 5 with 5 files present gives TooManyFiles.
      if (maximalNumberOfFiles != -1 && StaticProxy.FileManager.GetNumberOfFiles(filePath) >= maximalNumberOfFiles)
      {
        validationMessages = new List<string>{StaticProxy.Local.GetString("Shared", "MaxNumberOfFilesExceeded")};
        return FileUploadValidationResult.TooManyFiles;
      }

      return FileUploadValidationResult.Success;
    }

    #endregion
  }
}
