/*
 * Collects credentials, two endpoint URLs and three import options, stores them through
 * ConfigurationHelper when they change, and runs an invoice import through InvoiceManager. On load
 * it sets the title from the entry assembly version, starts a version check, fills the combo boxes
 * and fields from stored configuration, and shows the integration menu only if at least one
 * company code is cached. The import button validates the fields and saves any changed settings.
 * It then calls GetCompanyCode twice: first with a dialog to confirm or enter the code for the
 * open company file, then without one to read the code back from the cache before importing.
 * Results appear in a status dialog or an error box.
 */
using VelneNix.Integration.QBD.Data;
using VelneNix.Integration.QBD.Helpers;
using VelneNix.Integration.QBDLib.Managers;
using VelneNix.Shared.ServiceLayer.Entities.API;
using VelneNix.Shared.WebCommon.Web;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using WebClient = VelneNix.Shared.WebCommon.Web.WebClient;

namespace VelneNix.Integration.QBD.App
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Last settings loaded from or saved to configuration; importInvoicesButton_Click compares
        /// the trimmed form values with these to decide whether a save is needed.
        /// </summary>
        private string username;
        private string password;
        private string loadInvoicesFromPCUrl;
        private string markInvoicesAsPostedInPCUrl;
        private bool addPONumberAsItemNamePrefix;
        /// <summary>
        /// Integer values of the ImportClassAs and ImportCustomerJobAs enums; null means nothing
        /// was stored, which PrepopulateFormData shows as the Select entry.
        /// </summary>
        private int? importClassAs;
        private int? importCustomerJobAs;

        /// <summary>
        /// Set by SetFormTitle. CheckForNewVersionAsync compares the server's version against it,
        /// which is why MainForm_Load calls SetFormTitle first.
        /// </summary>
        private Version currentVersion;
        /// <summary>
        /// Holds the download URL from the version response; it stays null until a newer version is
        /// found, and the link handler then ignores clicks.
        /// </summary>
        private string downloadQBDLink;
        /// <summary>
        /// Once true, later version checks skip the request and return true straight away.
        /// </summary>
        private bool newVersionExist;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the download link only if it parses as an absolute URI with an http or https
        /// scheme; a null link or any other scheme does nothing.
        /// </summary>
        private void newVersionAvailableLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Uri downloadUri;

            if (Uri.TryCreate(this.downloadQBDLink, UriKind.Absolute, out downloadUri)
                && (downloadUri.Scheme == Uri.UriSchemeHttps || downloadUri.Scheme == Uri.UriSchemeHttp))
            {
                // On .NET Framework, ProcessStartInfo defaults to shell execution, so the URL
                // opens in the default handler.
                Process.Start(new ProcessStartInfo(downloadUri.AbsoluteUri));
            }
        }

        /// <summary>
        /// Passes the running executable's path to the manager and joins any errors it collected,
        /// one per line; the finally block restores the cursor even if the call throws.
        /// </summary>
        private void addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                List<string> errors = new List<string>();

                if (InvoiceManager.AddMenuItemToQBD(ref errors, Application.ExecutablePath))
                {
                    // The change only takes effect after QuickBooks Desktop is restarted as
                    // administrator, so the message says so.
                    MessageBox.Show(this, "Menu Item successfully added to QuickBooks Desktop. Close all QuickBooks Desktop windows and run QuickBooks Desktop as administrator to finish this process.", "Success");
                }
                else
                {
                    string errorMessage = string.Join(Environment.NewLine, errors ?? new List<string>());
                    MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Mirrors the add handler, using the same executable path so the manager can identify the
        /// entry to remove.
        /// </summary>
        private void removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                List<string> errors = new List<string>();

                if (InvoiceManager.RemoveMenuItemFromQBD(ref errors, Application.ExecutablePath))
                {
                    MessageBox.Show(this, "Menu Item successfully removed from QuickBooks Desktop. Close all QuickBooks Desktop windows and run QuickBooks Desktop as administrator to finish this process.", "Success");
                }
                else
                {
                    string errorMessage = string.Join(Environment.NewLine, errors ?? new List<string>());
                    MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void importInvoicesButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Started without awaiting: the request runs in the background and may show the
                // link later, and its result is not used here.
                CheckForNewVersionAsync();

                // Validation only rejects blank fields; the values are trimmed after it passes.
                if (ValidateFormData())
                {
                    string currentUsername = txtUsername.Text.Trim();
                    string currentPassword = txtPassword.Text.Trim();
                    string currentLoadInvoicesFromPCUrl = txtLoadInvoiceDataFromPCUrl.Text.Trim();
                    string currentMarkInvoicesAsPostedInPCUrl = txtMarkInvoicesAsPostedInPCUrl.Text.Trim();
                    bool currentAddPONumberAsItemNamePrefix = cbPONumberAsItemNamePrefix.Checked;
                    string importClassAsText = (string)cbImportClassAs.SelectedItem;
                    // Maps the selected text back to an enum member by name. If nothing is
                    // selected, no name matches and FirstOrDefault yields the enum's default
                    // value, which casts to 0.
                    int currentImportClassAs = (int)Enum.GetValues(typeof(ConfigurationHelper.ImportClassAs)).Cast<ConfigurationHelper.ImportClassAs>().Where(i => i.ToString() == importClassAsText).FirstOrDefault();
                    string importCustomerJobAsText = (string)cbImportCustomerJobAs.SelectedItem;
                    int currentImportCustomerJobAs = (int)Enum.GetValues(typeof(ConfigurationHelper.ImportCustomerJobAs)).Cast<ConfigurationHelper.ImportCustomerJobAs>().Where(i => i.ToString() == importCustomerJobAsText).FirstOrDefault();

                    List<string> errors = new List<string>();

                    // Any single difference triggers a save of all seven values; for example,
                    // toggling only the checkbox rewrites the credentials and URLs too. If nothing
                    // differs, the write is skipped.
                    if (username != currentUsername || password != currentPassword || loadInvoicesFromPCUrl != currentLoadInvoicesFromPCUrl || markInvoicesAsPostedInPCUrl != currentMarkInvoicesAsPostedInPCUrl
                        || addPONumberAsItemNamePrefix != currentAddPONumberAsItemNamePrefix || importClassAs != currentImportClassAs || importCustomerJobAs != currentImportCustomerJobAs)
                    {
                        // The fields are updated before the save is attempted. Even when the save
                        // fails, a later click with the same values does not try to save again.
                        username = currentUsername;
                        password = currentPassword;
                        loadInvoicesFromPCUrl = currentLoadInvoicesFromPCUrl;
                        markInvoicesAsPostedInPCUrl = currentMarkInvoicesAsPostedInPCUrl;
                        addPONumberAsItemNamePrefix = currentAddPONumberAsItemNamePrefix;
                        importClassAs = currentImportClassAs;
                        importCustomerJobAs = currentImportCustomerJobAs;

                        // A failed save only warns; the import still goes ahead with the values on
                        // the form.
                        if (!ConfigurationHelper.SaveConfigurationData(ref errors, currentUsername, currentPassword, currentLoadInvoicesFromPCUrl, currentMarkInvoicesAsPostedInPCUrl, currentAddPONumberAsItemNamePrefix, importClassAs, importCustomerJobAs))
                        {
                            string error = string.Join(Environment.NewLine, errors ?? new List<string>());
                            string errorMessage = $"Failed saving prepopulated data! Importing invoices will continue. {error}";
                            MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            errors.Clear();
                        }
                    }

                    string companyCode = null;

                    // The first pass shows CompanyCodeForm and stores the code the user confirms.
                    // The second pass, after companyCode is reset, reads the stored code for the
                    // same company without a dialog; only that value reaches the import.
                    if (GetCompanyCode(ref companyCode, true))
                    {
                        this.Cursor = Cursors.WaitCursor;

                        companyCode = null;

                        if (GetCompanyCode(ref companyCode, false))
                        {
                            string error = null;
                            var importInvoiceStatuses = new List<ImportInvoiceStatus>();

                            // Errors arrive in a single string, and statuses are added to the list
                            // per invoice. A non-blank error is shown instead of the status
                            // dialog.
                            InvoiceManager.ImportInvoices(ref error, companyCode, currentUsername, currentPassword, currentLoadInvoicesFromPCUrl, currentMarkInvoicesAsPostedInPCUrl, currentAddPONumberAsItemNamePrefix,
                                importClassAs, importCustomerJobAs, ref importInvoiceStatuses);

                            if (!string.IsNullOrWhiteSpace(error))
                            {
                                MessageBox.Show(this, error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                // Shown modally, centred on this form, so control returns here
                                // only after it closes.
                                new ImportInvoicesStatusForm(importInvoiceStatuses) { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
                            }
                        }
                    }
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Order matters: the title sets currentVersion before the version check compares against
        /// it, and PrepopulateFormData fills the combo items before selecting from them.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            SetFormTitle();
            CheckForNewVersionAsync();
            PrepopulateFormData();
            SetMenuVisibility();
        }

        /// <summary>
        /// Item texts are the enum member names in declaration order. The import handler and
        /// PrepopulateFormData match on these exact strings. A second call would add every name
        /// twice.
        /// </summary>
        private void SetComboBoxItems()
        {
            IEnumerable<ConfigurationHelper.ImportClassAs> importClassAs = Enum.GetValues(typeof(ConfigurationHelper.ImportClassAs)).Cast<ConfigurationHelper.ImportClassAs>();
            cbImportClassAs.Items.AddRange(importClassAs.Select(i => i.ToString()).ToArray());

            IEnumerable<ConfigurationHelper.ImportCustomerJobAs> importCustomerJobAs = Enum.GetValues(typeof(ConfigurationHelper.ImportCustomerJobAs)).Cast<ConfigurationHelper.ImportCustomerJobAs>();
            cbImportCustomerJobAs.Items.AddRange(importCustomerJobAs.Select(i => i.ToString()).ToArray());
        }

        /// <summary>
        /// Returns whether a newer version is known. It posts an empty request to the
        /// latestVersionUrl app setting. A non-OK status returns false, and so does any exception,
        /// such as a missing setting, bad JSON or an unparsable version string, with no message
        /// shown.
        /// </summary>
        private async Task<bool> CheckForNewVersionAsync()
        {
            if (!this.newVersionExist)
            {
                try
                {
                    using (var response = await WebClient.ApiCallAsync(new Uri(ConfigurationManager.AppSettings["latestVersionUrl"]), false, HttpMethod.Post.ToString(), (object)null))
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            string jsonMessage = response.Content.ReadAsStringAsync().Result;
                            var serializer = new JavaScriptSerializer();
                            ShQuickBooksDesktopVersion latestVersionSettings = serializer.Deserialize<ShQuickBooksDesktopVersion>(jsonMessage);
                            var latestVersion = new Version(latestVersionSettings.LatestVersion);

                            if (latestVersion > this.currentVersion)
                            {
                                this.downloadQBDLink = latestVersionSettings.DownloadLatestVersionURL;
                                this.newVersionAvailableLink.Text = $"New Version {latestVersion.ToString()} Available";
                                this.newVersionAvailableLink.Visible = true;
                                this.newVersionExist = true;
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return false;
            }

            return this.newVersionExist;
        }

        /// <summary>
        /// The title shows the full four-part assembly version, and the same value becomes the
        /// baseline for update checks.
        /// </summary>
        private void SetFormTitle()
        {
            var version = Assembly.GetEntryAssembly().GetName().Version;
            this.Text = $"VelneNix™ - Invoice Importer {version.ToString()}";
            this.currentVersion = version;
        }

        /// <summary>
        /// Returns true with companyCode set only if the company name is read and the cache lookup
        /// succeeds. In dialog mode the user must also answer Yes and the save must succeed. A
        /// dialog closed any other way returns false with no message; every other failure shows its
        /// own message and returns false.
        /// </summary>
        private bool GetCompanyCode(ref string companyCode, bool showDialogtoEnterCompanyCode)
        {
            var errors = new List<string>();

            string companyName = CompanyManager.GetCompanyName(ref errors);

            if (!string.IsNullOrWhiteSpace(companyName))
            {
                string cachedCompanyCode = null;

                // Whatever the lookup yields is handed to the dialog as its starting value, or
                // returned directly when no dialog is wanted.
                if (ConfigurationHelper.GetPCCompanyCodeByQBDCompanyName(ref errors, companyName, out cachedCompanyCode))
                {
                    if (showDialogtoEnterCompanyCode)
                    {
                        var companyCodeForm = new CompanyCodeForm(companyName, cachedCompanyCode);
                        companyCodeForm.StartPosition = FormStartPosition.CenterParent;

                        if (companyCodeForm.ShowDialog(this) == DialogResult.Yes)
                        {
                            companyCode = companyCodeForm.CompanyCode;

                            if (ConfigurationHelper.SaveCompanyData(ref errors, companyName, companyCode))
                            {
                                // Saving may create the first cached code, taking the count from 0
                                // to 1, so the menu visibility is recomputed.
                                SetMenuVisibility();
                                return true;
                            }
                            else
                            {
                                var error = string.Join(Environment.NewLine, errors ?? new List<string>());
                                var companyCodeErrorMessage = $"Could not save cached company code value for company '{companyName}'! {error}";
                                MessageBox.Show(this, companyCodeErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }

                        return false;
                    }
                    else
                    {
                        companyCode = cachedCompanyCode;
                        return true;
                    }
                }
                else
                {
                    var error = string.Join(Environment.NewLine, errors ?? new List<string>());
                    var companyCodeErrorMessage = $"Could not load cached company code value for company '{companyName}'! {error}";
                    MessageBox.Show(this, companyCodeErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                var error = string.Join(Environment.NewLine, errors ?? new List<string>());
                var errorMessage = $"Could not load company name from QuickBooks Desktop company file! {error}";
                MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Clears old marks first so corrected fields lose their icon. Every field is checked,
        /// rather than stopping at the first blank, so all missing fields are marked at once.
        /// </summary>
        private bool ValidateFormData()
        {
            bool valid = true;

            formErrorProvider.SetError(this.txtUsername, string.Empty);
            formErrorProvider.SetError(this.txtPassword, string.Empty);
            formErrorProvider.SetError(this.txtLoadInvoiceDataFromPCUrl, string.Empty);
            formErrorProvider.SetError(this.txtMarkInvoicesAsPostedInPCUrl, string.Empty);

            if (string.IsNullOrWhiteSpace(this.txtUsername.Text)) { formErrorProvider.SetError(this.txtUsername, "Username is required!"); valid = false; }
            if (string.IsNullOrWhiteSpace(this.txtPassword.Text)) { formErrorProvider.SetError(this.txtPassword, "Password is required!"); valid = false; }
            if (string.IsNullOrWhiteSpace(this.txtLoadInvoiceDataFromPCUrl.Text)) { formErrorProvider.SetError(this.txtLoadInvoiceDataFromPCUrl, "Url is required!"); valid = false; }
            if (string.IsNullOrWhiteSpace(this.txtMarkInvoicesAsPostedInPCUrl.Text)) { formErrorProvider.SetError(this.txtMarkInvoicesAsPostedInPCUrl, "Url is required!"); valid = false; }

            return valid;
        }

        private void SetMenuVisibility()
        {
            // The QuickBooks menu item opens this importer, so it is offered once a company code is cached.
            var errors = new List<string>();
            int count = 0;
            // Hidden if the count lookup fails or returns zero; any errors it collects are not
            // shown.
            quickBooksUIIntegrationToolStripMenuItem.Visible = ConfigurationHelper.GetCachedCompanyCodesCount(ref errors, ref count) && count > 0;
        }

        private void PrepopulateFormData()
        {
            // The combo boxes must contain the enum names before SelectedItem can be set to one of
            // them.
            SetComboBoxItems();

            var errors = new List<string>();

            // On success the out values also become the baseline that the import handler compares
            // against.
            if (ConfigurationHelper.LoadConfigurationData(ref errors, out username, out password, out loadInvoicesFromPCUrl, out markInvoicesAsPostedInPCUrl, out addPONumberAsItemNamePrefix, out importClassAs, out importCustomerJobAs))
            {
                txtUsername.Text = username;
                txtPassword.Text = password;
                txtLoadInvoiceDataFromPCUrl.Text = loadInvoicesFromPCUrl;
                txtMarkInvoicesAsPostedInPCUrl.Text = markInvoicesAsPostedInPCUrl;
                cbPONumberAsItemNamePrefix.Checked = addPONumberAsItemNamePrefix;
                if (importClassAs != null)
                {
                    // Converts the stored integer back to a member name; a number with no matching
                    // member falls back to the enum's default value before ToString.
                    var importClassAsText = Enum.GetValues(typeof(ConfigurationHelper.ImportClassAs))
                        .Cast<ConfigurationHelper.ImportClassAs>()
                        .Where(i => (int)i == importClassAs)
                        .FirstOrDefault()
                        .ToString();

                    cbImportClassAs.SelectedItem = importClassAsText;
                }
                else
                {
                    // No stored value selects Select.
                    cbImportClassAs.SelectedItem = ConfigurationHelper.ImportClassAs.Select.ToString();
                }

                if (importCustomerJobAs != null)
                {
                    var importCustomerJobAsText = Enum.GetValues(typeof(ConfigurationHelper.ImportCustomerJobAs))
                        .Cast<ConfigurationHelper.ImportCustomerJobAs>()
                        .Where(i => (int)i == importCustomerJobAs)
                        .FirstOrDefault()
                        .ToString();

                    cbImportCustomerJobAs.SelectedItem = importCustomerJobAsText;
                }
                else
                {
                    cbImportCustomerJobAs.SelectedItem = ConfigurationHelper.ImportCustomerJobAs.Select.ToString();
                }
            }
            else
            {
                // The boxes stay blank, and the combo boxes have items but no selection.
                var error = string.Join(Environment.NewLine, errors ?? new List<string>());
                var errorMessage = $"Failed loading prepopulated data! {error}";
                MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
