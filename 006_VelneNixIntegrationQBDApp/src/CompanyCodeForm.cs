using System;
using System.Windows.Forms;

namespace VelneNix.Integration.QBD.App
{
    /// <summary>
    /// Confirms the VelneNix company code whose invoices go into the open QuickBooks company. Answers
    /// DialogResult.Yes with a code, or Cancel.
    /// </summary>
    public partial class CompanyCodeForm : Form
    {
        public string CompanyCode => txtCompanyCode.Text.Trim();

        public CompanyCodeForm(string companyName, string cachedCompanyCode)
        {
            InitializeComponent();
            lblCompanyName.Text = $"QuickBooks company: {companyName}";
            txtCompanyCode.Text = cachedCompanyCode;
        }

        private void confirmBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtCompanyCode.Text))
            {
                formErrorProvider.SetError(txtCompanyCode, "Company code is required!");
                return;
            }

            DialogResult = DialogResult.Yes;
            Close();
        }
    }
}
