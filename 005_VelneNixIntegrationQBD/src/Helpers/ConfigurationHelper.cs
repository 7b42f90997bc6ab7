/*
 * Stores the importer's settings in a per-user text file, one key:value line per setting, with
 * each value encrypted through EncryptionHelper. The public methods are thin wrappers: loads and
 * saves go setting by setting through ReadSetting and UpdateSetting, and each of those opens the
 * file again. Company mappings use keys built from the pccompanycode prefix plus the company name.
 * File and encryption errors are not thrown but appended to the caller's list as exception text.
 * Each public method returns false whenever that list holds any message, including messages placed
 * there before the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VelneNix.Integration.QBD.Helpers
{
    public static class ConfigurationHelper
    {
        #region Constant

        private const string USERNAME = "username";
        private const string PASSWORD = "password";
        private const string LOAD_INVOICES_FROM_PC_URL = "loadInvoicesFromPCUrl";
        private const string MARK_INVOICES_AS_POSTED_URL = "markInvoicesAsPostedInPCUrl";
        private const string ADD_PO_NUMBER_AS_ITEM_NAME_PREFIX = "addPONumberAsItemNamePrefix";

        /// <summary>
        /// Prefix for per-company keys. GetCachedCompanyCodesCount counts every line starting with
        /// it, whatever follows.
        /// </summary>
        private const string COMPANY_NAME_PREFIX = "pccompanycode";
        private const string IMPORT_CLASS_AS = "importClassAs";
        private const string IMPORT_CUSTOMER_JOB_AS = "importCustomerJobAs";
        /// <summary>
        /// Passed to both Encrypt and Decrypt for every setting.
        /// </summary>
        private const string CRYPT_KEY = "CRYPT_KEY_PLACEHOLDER";
        #endregion

        /// <summary>
        /// Both enums share the same three values. Nothing in this class converts the stored
        /// integers to either enum.
        /// </summary>
        public enum ImportClassAs
        {
            Select = 0,
            CostCode = 1,
            Department = 2
        }

        public enum ImportCustomerJobAs
        {
            Select = 0,
            CostCode = 1,
            Department = 2
        }

        /// <summary>
        /// Reads each setting in turn, so the file is opened once per setting. A missing file or
        /// key yields an empty string rather than an error. Flag parsing is case-insensitive: True,
        /// TRUE and true all give true, and anything else gives false. The two import options stay
        /// null when blank, but a non-numeric value makes int.Parse throw out of this method.
        /// </summary>
        public static bool LoadConfigurationData(
            ref List<string> validationMessages,
            out string username,
            out string password,
            out string loadInvoicesFromPCUrl,
            out string markInvoicesAsPostedInPCUrl,
            out bool addPONumberAsItemNamePrefix,
            out int? importClassAs,
            out int? importCustomerJobAs)
        {
            username = ReadSetting(ref validationMessages, USERNAME);
            password = ReadSetting(ref validationMessages, PASSWORD);
            loadInvoicesFromPCUrl = ReadSetting(ref validationMessages, LOAD_INVOICES_FROM_PC_URL);
            markInvoicesAsPostedInPCUrl = ReadSetting(ref validationMessages, MARK_INVOICES_AS_POSTED_URL);
            string addPONumberAsItemNamePrefix_String = ReadSetting(ref validationMessages, ADD_PO_NUMBER_AS_ITEM_NAME_PREFIX);
            if (addPONumberAsItemNamePrefix_String.ToUpper() == "TRUE")
            {
                addPONumberAsItemNamePrefix = true;
            }
            else
            {
                addPONumberAsItemNamePrefix = false;
            }
            string importClassAsString = ReadSetting(ref validationMessages, IMPORT_CLASS_AS);
            if (!string.IsNullOrEmpty(importClassAsString))
            {
                importClassAs = int.Parse(importClassAsString);
            }
            else
            {
                importClassAs = null;
            }

            string importCustomerJobAsString = ReadSetting(ref validationMessages, IMPORT_CUSTOMER_JOB_AS);
            if (!string.IsNullOrEmpty(importCustomerJobAsString))
            {
                importCustomerJobAs = int.Parse(importCustomerJobAsString);
            }
            else
            {
                importCustomerJobAs = null;
            }

            if (validationMessages != null && validationMessages.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up the code saved by SaveCompanyData. Spaces are removed before the prefix is
        /// added, so the name North Yard reads the key pccompanycodeNorthYard. A null name throws
        /// from Replace. An unknown company gives an empty code and still returns true.
        /// </summary>
        public static bool GetPCCompanyCodeByQBDCompanyName(ref List<string> validationMessages, string qbdCompanyName, out string pcCompanyCode)
        {
            pcCompanyCode = ReadSetting(ref validationMessages, COMPANY_NAME_PREFIX + qbdCompanyName.Replace(" ", "").Trim());

            if (validationMessages != null && validationMessages.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the number of company lines to count without resetting it first, so the caller's
        /// starting value is included in the result. A missing file leaves count unchanged.
        /// </summary>
        public static bool GetCachedCompanyCodesCount(ref List<string> validationMessages, ref int count)
        {
            try
            {
                string configFilePath = GetConfigFilePath();
                if (File.Exists(configFilePath))
                {
                    IEnumerable<string> lines = File.ReadLines(configFilePath);
                    foreach (var line in lines)
                    {
                        if (line.StartsWith(COMPANY_NAME_PREFIX))
                        {
                            count++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                validationMessages.Add(ex.ToString());
            }

            if (validationMessages != null && validationMessages.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes each value with a separate read-modify-write of the file. The flag is stored as
        /// bool.ToString, True or False, which LoadConfigurationData reads back case-insensitively.
        /// A null import option passes null to UpdateSetting as the value.
        /// </summary>
        public static bool SaveConfigurationData(
            ref List<string> validationMessages,
            string username,
            string password,
            string loadInvoicesFromPCUrl,
            string markInvoicesAsPostedInPCUrl,
            bool addPONumberAsItemNamePrefix,
            int? importClassAs,
            int? importCustomerJobAs)
        {
            UpdateSetting(ref validationMessages, USERNAME, username);
            UpdateSetting(ref validationMessages, PASSWORD, password);
            UpdateSetting(ref validationMessages, LOAD_INVOICES_FROM_PC_URL, loadInvoicesFromPCUrl);
            UpdateSetting(ref validationMessages, MARK_INVOICES_AS_POSTED_URL, markInvoicesAsPostedInPCUrl);
            UpdateSetting(ref validationMessages, ADD_PO_NUMBER_AS_ITEM_NAME_PREFIX, addPONumberAsItemNamePrefix.ToString());
            UpdateSetting(ref validationMessages, IMPORT_CLASS_AS, importClassAs.HasValue ? importClassAs.Value.ToString() : null);
            UpdateSetting(ref validationMessages, IMPORT_CUSTOMER_JOB_AS, importCustomerJobAs.HasValue ? importCustomerJobAs.Value.ToString() : null);

            if (validationMessages != null && validationMessages.Count > 0)
            {
                return false;
            }
            return true;
        }

        public static bool SaveCompanyData(ref List<string> validationMessages, string qbdCompanyName, string pcCompanyCode)
        {
            // Nothing is written when either argument is blank, and the method then returns true
            // unless the list already held messages.
            if (!string.IsNullOrWhiteSpace(qbdCompanyName) && !string.IsNullOrWhiteSpace(pcCompanyCode))
            {
                UpdateSetting(ref validationMessages, COMPANY_NAME_PREFIX + qbdCompanyName.Replace(" ", "").Trim(), pcCompanyCode);
            }

            if (validationMessages != null && validationMessages.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the decrypted value of the first line that begins with the key followed by a
        /// colon. The colon keeps a key such as pccompanycodeA from matching a line for
        /// pccompanycodeAB. Any exception is recorded and an empty string returned, the same value
        /// as for a missing key.
        /// </summary>
        private static string ReadSetting(ref List<string> validationMessages, string key)
        {
            try
            {
                string configFilePath = GetConfigFilePath();

                if (File.Exists(configFilePath))
                {
                    IEnumerable<string> lines = File.ReadLines(configFilePath);
                    foreach (var line in lines)
                    {
                        string prefix = string.Format("{0}:", key);
                        if (line.StartsWith(prefix))
                        {
                            // Everything after the prefix is the encrypted text, including any
                            // further colons.
                            string encryptedValue = line.Substring(prefix.Length);
                            return EncryptionHelper.Decrypt(encryptedValue, CRYPT_KEY);
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                validationMessages.Add(ex.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates the folder if needed and encrypts the value. It then replaces the first line for
        /// the key in place, or appends a new line, and rewrites the whole file. Other lines keep
        /// their order, and a missing file becomes a one-line file. On any failure it records the
        /// exception text and returns false.
        /// </summary>
        private static bool UpdateSetting(ref List<string> validationMessages, string key, string value)
        {
            try
            {
                string configFilePath = GetConfigFilePath();
                string directoryWithConfigFile = Path.GetDirectoryName(configFilePath);
                if (!Directory.Exists(directoryWithConfigFile))
                {
                    Directory.CreateDirectory(directoryWithConfigFile);
                }

                // Encryption runs before the file is read, so an encryption failure leaves the
                // file untouched.
                string encryptedValue = EncryptionHelper.Encrypt(value, CRYPT_KEY);

                string[] configLines = null;
                if (File.Exists(configFilePath))
                {
                    configLines = File.ReadAllLines(configFilePath);
                }

                // -1 means no line for the key was found, which leads to an append below.
                int indexOfKeyLine = -1;
                int loopIndex = -1;
                string prefix = string.Format("{0}:", key);
                if (configLines != null)
                {
                    foreach (var l in configLines)
                    {
                        loopIndex++;
                        if (l.StartsWith(prefix))
                        {
                            indexOfKeyLine = loopIndex;
                            break;
                        }
                    }
                }

                var keyLine = string.Format("{0}{1}", prefix, encryptedValue);
                if (configLines != null)
                {
                    if (indexOfKeyLine == -1)
                    {
                        var temp = configLines.ToList();
                        temp.Add(keyLine);

                        configLines = temp.ToArray();
                    }
                    else
                    {
                        configLines[indexOfKeyLine] = keyLine;
                    }
                }
                else
                {
                    configLines = new string[] { keyLine };
                }
                File.WriteAllLines(configFilePath, configLines);

                return true;
            }
            catch (Exception ex)
            {
                validationMessages.Add(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Resolves to QuickBooksDesktopInvoiceImporter.config in a VelneNix folder under the
        /// user's local application data. Every read and write uses this one path.
        /// </summary>
        private static string GetConfigFilePath()
        {
            var specialPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var velneNixPath = Path.Combine(specialPath, "VelneNix");
            var configFilePath = Path.Combine(velneNixPath, "QuickBooksDesktopInvoiceImporter.config");

            return configFilePath;
        }
    }
}
