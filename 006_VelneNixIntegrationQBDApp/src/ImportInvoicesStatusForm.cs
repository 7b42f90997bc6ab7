/*
 * Builds the import result window from a list of ImportInvoiceStatus records and sums them up in
 * one line above the list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VelneNix.Integration.QBD.Data;

namespace VelneNix.Integration.QBD.App
{
    /// <summary>
    /// Lists the outcome of an import: one row per invoice.
    /// </summary>
    public partial class ImportInvoicesStatusForm : Form
    {
        public ImportInvoicesStatusForm(List<ImportInvoiceStatus> statuses)
        {
            InitializeComponent();
            foreach (var status in statuses)
            {
                // A null error message gives an empty Error cell, so rows that imported show a
                // blank error.
                statusList.Items.Add(new ListViewItem(new[] { status.InvoiceNumber, status.SuccessStatus ? "Imported" : "Failed", status.ErrorMessage ?? string.Empty }));
            }
            // With 2 of 5 records successful, the line reads "2 of 5 invoices imported."; an empty
            // list gets its own message.
            lblSummary.Text = statuses.Count == 0 ? "No invoices to import." : $"{statuses.FindAll(s => s.SuccessStatus).Count} of {statuses.Count} invoices imported.";
        }
    }
}
