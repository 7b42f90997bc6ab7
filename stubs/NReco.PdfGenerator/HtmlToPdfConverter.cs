// Stand-in for NReco.PdfGenerator (NuGet does not serve it): only the members that
// VelneNix.Shared.WebCommon's HTMLtoPDFConverter calls. Like the library, it hands the HTML to the
// wkhtmltopdf program (Debian package wkhtmltopdf), found in PdfToolPath or else on the PATH, and
// returns the PDF it writes. Without the program, GeneratePdf throws.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace NReco.PdfGenerator
{
    public enum PageOrientation
    {
        Default,
        Landscape,
        Portrait
    }

    public enum PageSize
    {
        Default,
        A3,
        A4,
        A5,
        Letter,
        Legal
    }

    /// <summary>
    /// Holds the owner and key handed in; the stand-in adds nothing to the PDF either way.
    /// </summary>
    public class LicenseInfo
    {
        public string Owner { get; private set; }

        public string Key { get; private set; }

        public void SetLicenseKey(string owner, string key)
        {
            Owner = owner;
            Key = key;
        }
    }

    public class HtmlToPdfConverter
    {
        public LicenseInfo License { get; } = new LicenseInfo();

        public PageOrientation Orientation { get; set; }

        public PageSize Size { get; set; }

        /// <summary>
        /// The folder that holds the wkhtmltopdf program.
        /// </summary>
        public string PdfToolPath { get; set; }

        public string CustomWkHtmlArgs { get; set; }

        public string PageHeaderHtml { get; set; }

        public string PageFooterHtml { get; set; }

        public byte[] GeneratePdf(string htmlContent)
        {
            var tempFiles = new List<string>();
            try
            {
                var args = new StringBuilder("-q");
                if (Orientation != PageOrientation.Default)
                    args.Append(" -O ").Append(Orientation);
                if (Size != PageSize.Default)
                    args.Append(" -s ").Append(Size);
                if (!string.IsNullOrEmpty(PageHeaderHtml))
                    args.Append(" --header-html \"").Append(WriteTempHtml(PageHeaderHtml, tempFiles)).Append('"');
                if (!string.IsNullOrEmpty(PageFooterHtml))
                    args.Append(" --footer-html \"").Append(WriteTempHtml(PageFooterHtml, tempFiles)).Append('"');
                if (!string.IsNullOrEmpty(CustomWkHtmlArgs))
                    args.Append(' ').Append(CustomWkHtmlArgs);
                args.Append(" - -");

                string tool = string.IsNullOrEmpty(PdfToolPath) ? "wkhtmltopdf" : Path.Combine(PdfToolPath, "wkhtmltopdf");
                var startInfo = new ProcessStartInfo(tool, args.ToString())
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };

                using (Process process = Process.Start(startInfo))
                using (var pdf = new MemoryStream())
                {
                    Task copy = process.StandardOutput.BaseStream.CopyToAsync(pdf);
                    Task<string> error = process.StandardError.ReadToEndAsync();
                    using (var input = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false)))
                        input.Write(htmlContent);
                    copy.Wait();
                    process.WaitForExit();

                    if (process.ExitCode != 0 || pdf.Length == 0)
                        throw new Exception(string.Format("wkhtmltopdf failed ({0}): {1}", process.ExitCode, error.Result));
                    return pdf.ToArray();
                }
            }
            finally
            {
                foreach (string file in tempFiles)
                    File.Delete(file);
            }
        }

        private static string WriteTempHtml(string html, List<string> tempFiles)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(file, html);
            tempFiles.Add(file);
            return file;
        }
    }
}
