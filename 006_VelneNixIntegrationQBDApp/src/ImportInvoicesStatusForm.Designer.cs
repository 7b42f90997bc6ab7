namespace VelneNix.Integration.QBD.App
{
    partial class ImportInvoicesStatusForm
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
            this.lblSummary = new System.Windows.Forms.Label();
            this.statusList = new System.Windows.Forms.ListView();
            this.colInvoiceNumber = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colError = new System.Windows.Forms.ColumnHeader();
            this.closeBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSummary
            // 
            this.lblSummary.AutoSize = true;
            this.lblSummary.Location = new System.Drawing.Point(12, 12);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.TabIndex = 0;
            // 
            // statusList
            // 
            this.statusList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.statusList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colInvoiceNumber,
            this.colStatus,
            this.colError});
            this.statusList.FullRowSelect = true;
            this.statusList.Location = new System.Drawing.Point(12, 36);
            this.statusList.Name = "statusList";
            this.statusList.Size = new System.Drawing.Size(660, 260);
            this.statusList.TabIndex = 1;
            this.statusList.View = System.Windows.Forms.View.Details;
            // 
            // columns
            // 
            this.colInvoiceNumber.Text = "Invoice Number";
            this.colInvoiceNumber.Width = 140;
            this.colStatus.Text = "Status";
            this.colStatus.Width = 90;
            this.colError.Text = "Error";
            this.colError.Width = 420;
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeBtn.Location = new System.Drawing.Point(582, 306);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(90, 30);
            this.closeBtn.TabIndex = 2;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            // 
            // ImportInvoicesStatusForm
            // 
            this.AcceptButton = this.closeBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 348);
            this.Controls.Add(this.lblSummary);
            this.Controls.Add(this.statusList);
            this.Controls.Add(this.closeBtn);
            this.MinimizeBox = false;
            this.Name = "ImportInvoicesStatusForm";
            this.ShowInTaskbar = false;
            this.Text = "VelneNix™ - Imported Invoices";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblSummary;
        private System.Windows.Forms.ListView statusList;
        private System.Windows.Forms.ColumnHeader colInvoiceNumber;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colError;
        private System.Windows.Forms.Button closeBtn;
    }
}
