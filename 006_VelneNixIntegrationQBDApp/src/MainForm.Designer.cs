namespace VelneNix.Integration.QBD.App
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.importInvoicesBtn = new System.Windows.Forms.Button();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtLoadInvoiceDataFromPCUrl = new System.Windows.Forms.TextBox();
            this.lblLoadInvoiceDataFromPCUrl = new System.Windows.Forms.Label();
            this.txtMarkInvoicesAsPostedInPCUrl = new System.Windows.Forms.TextBox();
            this.lblMarkInvoicesAsPostedInPCUrl = new System.Windows.Forms.Label();
            this.gbCredentials = new System.Windows.Forms.GroupBox();
            this.gbUrls = new System.Windows.Forms.GroupBox();
            this.formErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.applicationMenu = new System.Windows.Forms.MenuStrip();
            this.quickBooksUIIntegrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newVersionAvailableLink = new System.Windows.Forms.LinkLabel();
            this.cbPONumberAsItemNamePrefix = new System.Windows.Forms.CheckBox();
            this.cbImportClassAs = new System.Windows.Forms.ComboBox();
            this.lblImportClassAs = new System.Windows.Forms.Label();
            this.lblImportCustomerJobAs = new System.Windows.Forms.Label();
            this.cbImportCustomerJobAs = new System.Windows.Forms.ComboBox();
            this.gbCredentials.SuspendLayout();
            this.gbUrls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.formErrorProvider)).BeginInit();
            this.applicationMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // importInvoicesBtn
            // 
            this.importInvoicesBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.importInvoicesBtn.Location = new System.Drawing.Point(644, 253);
            this.importInvoicesBtn.Name = "importInvoicesBtn";
            this.importInvoicesBtn.Size = new System.Drawing.Size(129, 35);
            this.importInvoicesBtn.TabIndex = 0;
            this.importInvoicesBtn.Text = "Import Invoices";
            this.importInvoicesBtn.UseVisualStyleBackColor = true;
            this.importInvoicesBtn.Click += new System.EventHandler(this.importInvoicesButton_Click);
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(6, 28);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(77, 17);
            this.lblUsername.TabIndex = 1;
            this.lblUsername.Text = "Username:";
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUsername.Location = new System.Drawing.Point(197, 25);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(542, 22);
            this.txtUsername.TabIndex = 2;
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(197, 53);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(542, 22);
            this.txtPassword.TabIndex = 4;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 56);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(73, 17);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "Password:";
            // 
            // txtLoadInvoiceDataFromPCUrl
            // 
            this.txtLoadInvoiceDataFromPCUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoadInvoiceDataFromPCUrl.Location = new System.Drawing.Point(197, 21);
            this.txtLoadInvoiceDataFromPCUrl.Name = "txtLoadInvoiceDataFromPCUrl";
            this.txtLoadInvoiceDataFromPCUrl.Size = new System.Drawing.Size(542, 22);
            this.txtLoadInvoiceDataFromPCUrl.TabIndex = 6;
            // 
            // lblLoadInvoiceDataFromPCUrl
            // 
            this.lblLoadInvoiceDataFromPCUrl.AutoSize = true;
            this.lblLoadInvoiceDataFromPCUrl.Location = new System.Drawing.Point(6, 24);
            this.lblLoadInvoiceDataFromPCUrl.Name = "lblLoadInvoiceDataFromPCUrl";
            this.lblLoadInvoiceDataFromPCUrl.Size = new System.Drawing.Size(121, 17);
            this.lblLoadInvoiceDataFromPCUrl.TabIndex = 5;
            this.lblLoadInvoiceDataFromPCUrl.Text = "Load Invoices Url:";
            // 
            // txtMarkInvoicesAsPostedInPCUrl
            // 
            this.txtMarkInvoicesAsPostedInPCUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMarkInvoicesAsPostedInPCUrl.Location = new System.Drawing.Point(197, 49);
            this.txtMarkInvoicesAsPostedInPCUrl.Name = "txtMarkInvoicesAsPostedInPCUrl";
            this.txtMarkInvoicesAsPostedInPCUrl.Size = new System.Drawing.Size(542, 22);
            this.txtMarkInvoicesAsPostedInPCUrl.TabIndex = 8;
            // 
            // lblMarkInvoicesAsPostedInPCUrl
            // 
            this.lblMarkInvoicesAsPostedInPCUrl.AutoSize = true;
            this.lblMarkInvoicesAsPostedInPCUrl.Location = new System.Drawing.Point(6, 52);
            this.lblMarkInvoicesAsPostedInPCUrl.Name = "lblMarkInvoicesAsPostedInPCUrl";
            this.lblMarkInvoicesAsPostedInPCUrl.Size = new System.Drawing.Size(188, 17);
            this.lblMarkInvoicesAsPostedInPCUrl.TabIndex = 7;
            this.lblMarkInvoicesAsPostedInPCUrl.Text = "Mark Invoices As Posted Url:";
            // 
            // gbCredentials
            // 
            this.gbCredentials.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCredentials.Controls.Add(this.txtPassword);
            this.gbCredentials.Controls.Add(this.lblUsername);
            this.gbCredentials.Controls.Add(this.txtUsername);
            this.gbCredentials.Controls.Add(this.lblPassword);
            this.gbCredentials.Location = new System.Drawing.Point(12, 31);
            this.gbCredentials.Name = "gbCredentials";
            this.gbCredentials.Size = new System.Drawing.Size(761, 85);
            this.gbCredentials.TabIndex = 9;
            this.gbCredentials.TabStop = false;
            this.gbCredentials.Text = "VelneNix™ Credentials";
            // 
            // gbUrls
            // 
            this.gbUrls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbUrls.Controls.Add(this.txtLoadInvoiceDataFromPCUrl);
            this.gbUrls.Controls.Add(this.txtMarkInvoicesAsPostedInPCUrl);
            this.gbUrls.Controls.Add(this.lblLoadInvoiceDataFromPCUrl);
            this.gbUrls.Controls.Add(this.lblMarkInvoicesAsPostedInPCUrl);
            this.gbUrls.Location = new System.Drawing.Point(12, 122);
            this.gbUrls.Name = "gbUrls";
            this.gbUrls.Size = new System.Drawing.Size(761, 81);
            this.gbUrls.TabIndex = 10;
            this.gbUrls.TabStop = false;
            this.gbUrls.Text = "VelneNix™ Urls";
            // 
            // formErrorProvider
            // 
            this.formErrorProvider.ContainerControl = this;
            // 
            // applicationMenu
            // 
            this.applicationMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.applicationMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quickBooksUIIntegrationToolStripMenuItem});
            this.applicationMenu.Location = new System.Drawing.Point(0, 0);
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.Size = new System.Drawing.Size(782, 24);
            this.applicationMenu.TabIndex = 14;
            this.applicationMenu.Text = "Add Menu Item to QuickBooks Desktop Vendor Menu";
            // 
            // quickBooksUIIntegrationToolStripMenuItem
            // 
            this.quickBooksUIIntegrationToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.quickBooksUIIntegrationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem,
            this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem});
            this.quickBooksUIIntegrationToolStripMenuItem.Name = "quickBooksUIIntegrationToolStripMenuItem";
            this.quickBooksUIIntegrationToolStripMenuItem.Size = new System.Drawing.Size(195, 24);
            this.quickBooksUIIntegrationToolStripMenuItem.Text = "QuickBooks UI Integration";
            this.quickBooksUIIntegrationToolStripMenuItem.Visible = false;
            // 
            // addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem
            // 
            this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem.Name = "addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem";
            this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem.Size = new System.Drawing.Size(489, 26);
            this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem.Text = "Add Menu Item to QuickBooks Desktop Vendor Menu";
            this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem.Click += new System.EventHandler(this.addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem_Click);
            // 
            // removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem
            // 
            this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem.Name = "removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem";
            this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem.Size = new System.Drawing.Size(489, 26);
            this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem.Text = "Remove Menu Item from QuickBooks Desktop Vendor Menu";
            this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem.Click += new System.EventHandler(this.removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem_Click);
            // 
            // newVersionAvailableLink
            // 
            this.newVersionAvailableLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.newVersionAvailableLink.AutoSize = true;
            this.newVersionAvailableLink.BackColor = System.Drawing.Color.White;
            this.newVersionAvailableLink.Location = new System.Drawing.Point(566, 8);
            this.newVersionAvailableLink.Name = "newVersionAvailableLink";
            this.newVersionAvailableLink.Size = new System.Drawing.Size(212, 17);
            this.newVersionAvailableLink.TabIndex = 15;
            this.newVersionAvailableLink.TabStop = true;
            this.newVersionAvailableLink.Text = "New Version 9.99.99.9 Available";
            this.newVersionAvailableLink.Visible = false;
            this.newVersionAvailableLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.newVersionAvailableLink_LinkClicked);
            // 
            // cbPONumberAsItemNamePrefix
            // 
            this.cbPONumberAsItemNamePrefix.AutoSize = true;
            this.cbPONumberAsItemNamePrefix.Location = new System.Drawing.Point(12, 211);
            this.cbPONumberAsItemNamePrefix.Name = "cbPONumberAsItemNamePrefix";
            this.cbPONumberAsItemNamePrefix.Size = new System.Drawing.Size(259, 21);
            this.cbPONumberAsItemNamePrefix.TabIndex = 16;
            this.cbPONumberAsItemNamePrefix.Text = "Add PO Number as item name prefix";
            this.cbPONumberAsItemNamePrefix.UseVisualStyleBackColor = true;
            // 
            // cbImportClassAs
            // 
            this.cbImportClassAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImportClassAs.FormattingEnabled = true;
            this.cbImportClassAs.Location = new System.Drawing.Point(175, 233);
            this.cbImportClassAs.Name = "cbImportClassAs";
            this.cbImportClassAs.Size = new System.Drawing.Size(151, 24);
            this.cbImportClassAs.TabIndex = 19;
            // 
            // lblImportClassAs
            // 
            this.lblImportClassAs.AutoSize = true;
            this.lblImportClassAs.Location = new System.Drawing.Point(10, 235);
            this.lblImportClassAs.Name = "lblImportClassAs";
            this.lblImportClassAs.Size = new System.Drawing.Size(108, 17);
            this.lblImportClassAs.TabIndex = 20;
            this.lblImportClassAs.Text = "Import Class as:";
            // 
            // lblImportCustomerJobAs
            // 
            this.lblImportCustomerJobAs.AutoSize = true;
            this.lblImportCustomerJobAs.Location = new System.Drawing.Point(9, 267);
            this.lblImportCustomerJobAs.Name = "lblImportCustomerJobAs";
            this.lblImportCustomerJobAs.Size = new System.Drawing.Size(161, 17);
            this.lblImportCustomerJobAs.TabIndex = 22;
            this.lblImportCustomerJobAs.Text = "Import Customer Job as:";
            // 
            // cbImportCustomerJobAs
            // 
            this.cbImportCustomerJobAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImportCustomerJobAs.FormattingEnabled = true;
            this.cbImportCustomerJobAs.Location = new System.Drawing.Point(175, 264);
            this.cbImportCustomerJobAs.Name = "cbImportCustomerJobAs";
            this.cbImportCustomerJobAs.Size = new System.Drawing.Size(151, 24);
            this.cbImportCustomerJobAs.TabIndex = 21;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 293);
            this.Controls.Add(this.lblImportCustomerJobAs);
            this.Controls.Add(this.cbImportCustomerJobAs);
            this.Controls.Add(this.lblImportClassAs);
            this.Controls.Add(this.cbImportClassAs);
            this.Controls.Add(this.cbPONumberAsItemNamePrefix);
            this.Controls.Add(this.newVersionAvailableLink);
            this.Controls.Add(this.gbUrls);
            this.Controls.Add(this.gbCredentials);
            this.Controls.Add(this.importInvoicesBtn);
            this.Controls.Add(this.applicationMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.applicationMenu;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1240, 340);
            this.MinimumSize = new System.Drawing.Size(500, 340);
            this.Name = "MainForm";
            this.Text = "VelneNix™ - Invoice Importer";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.gbCredentials.ResumeLayout(false);
            this.gbCredentials.PerformLayout();
            this.gbUrls.ResumeLayout(false);
            this.gbUrls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.formErrorProvider)).EndInit();
            this.applicationMenu.ResumeLayout(false);
            this.applicationMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button importInvoicesBtn;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtLoadInvoiceDataFromPCUrl;
        private System.Windows.Forms.Label lblLoadInvoiceDataFromPCUrl;
        private System.Windows.Forms.TextBox txtMarkInvoicesAsPostedInPCUrl;
        private System.Windows.Forms.Label lblMarkInvoicesAsPostedInPCUrl;
        private System.Windows.Forms.GroupBox gbCredentials;
        private System.Windows.Forms.GroupBox gbUrls;
        private System.Windows.Forms.ErrorProvider formErrorProvider;
        private System.Windows.Forms.MenuStrip applicationMenu;
        private System.Windows.Forms.ToolStripMenuItem quickBooksUIIntegrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addMenuItemToQuickBooksDesktopVendorMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeMenuItemFromQuickBooksDesktopVendorMenuToolStripMenuItem;
        private System.Windows.Forms.LinkLabel newVersionAvailableLink;
        private System.Windows.Forms.CheckBox cbPONumberAsItemNamePrefix;
        private System.Windows.Forms.Label lblImportCustomerJobAs;
        private System.Windows.Forms.ComboBox cbImportCustomerJobAs;
        private System.Windows.Forms.Label lblImportClassAs;
        private System.Windows.Forms.ComboBox cbImportClassAs;
    }
}
