/*
 * Renders HTML strings to PDF through one NReco HtmlToPdfConverter reached via the Instance
 * property, and either returns the PDF bytes or writes them to a file. Each of the four overloads
 * runs the same sequence under a lock on that converter. It sets the license, orientation, page
 * size, header, footer and extra wkhtmltopdf arguments, points the tool path at the configured
 * location when one is given, and then calls GeneratePdf. Failures are logged and reported as
 * false or null instead of being thrown.
 */
using NReco.PdfGenerator;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System;
using System.IO;

namespace VelneNix.Shared.WebCommon.Converters
{
    /// <summary>
    /// One NReco converter is shared by every call; each call holds it locked and sets every
    /// property it uses (header, footer and custom arguments included, as null where the overload
    /// takes none), so no call renders with another call's settings.
    /// </summary>
    public class HTMLtoPDFConverter
    {
        #region Propriedades
        /// <summary>
        /// Created on the first read of Instance. The constructor is public, so an object made with
        /// new gets its own converter and therefore its own lock.
        /// </summary>
        private static HTMLtoPDFConverter instance;

        /// <summary>
        /// Assigned only in the constructor and never replaced, so it stays a stable object to lock
        /// on.
        /// </summary>
        private NReco.PdfGenerator.HtmlToPdfConverter converter;
        #endregion

        #region Singleton

        public static HTMLtoPDFConverter Instance
        {
            get
            {
                if (instance == null) instance = new HTMLtoPDFConverter();
                return instance;
            }
        }

        #endregion

        #region Construtor

        public HTMLtoPDFConverter()
        {
            this.converter = new NReco.PdfGenerator.HtmlToPdfConverter();
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Returns true only when generation and the write to fileName both succeed. An exception
        /// from either step is logged and turned into false.
        /// </summary>
        public bool ConvertHTMLtoPDFA4(string fileName, string html)
        {
            lock (converter)
            {
            byte[] file = null;
            converter.License.SetLicenseKey("LICENSE_OWNER_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER");
            converter.Orientation = PageOrientation.Portrait;
            converter.Size = PageSize.A4;
            converter.PageHeaderHtml = null;
            converter.PageFooterHtml = null;
            converter.CustomWkHtmlArgs = null;

            // When the setting is null or empty, the tool path is left as it was, so it keeps
            // whatever an earlier call or the library default set.
            if (!string.IsNullOrEmpty(ShInternalIntegrationSettings.NReco))
            {
                converter.PdfToolPath = ShInternalIntegrationSettings.NReco;
            }
            
            try
            {               
                file = converter.GeneratePdf(html);
                // WriteAllBytes creates fileName or overwrites an existing file.
                File.WriteAllBytes(fileName, file);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
            }
        }

        /// <summary>
        /// A call with a single string argument binds here rather than to the next overload,
        /// because C# prefers the candidate that needs no optional parameters filled in. Returns
        /// null when generation throws.
        /// </summary>
        public byte[] ConvertHTMLtoPDFA4(string html)
        {
            lock (converter)
            {
            byte[] file = null;
            converter.License.SetLicenseKey("LICENSE_OWNER_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER");
            converter.Orientation = PageOrientation.Portrait;
            converter.Size = PageSize.A4;
            converter.PageHeaderHtml = null;
            converter.PageFooterHtml = null;
            converter.CustomWkHtmlArgs = null;

            if (!string.IsNullOrEmpty(ShInternalIntegrationSettings.NReco))
            {
                converter.PdfToolPath = ShInternalIntegrationSettings.NReco;
            }

            try
            {
                file = converter.GeneratePdf(html);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }

            return file;
            }
        }

        /// <summary>
        /// Since a call with only html goes to the overload above, a caller reaches this one only
        /// by passing orientation, pageSize or customWkHtmlArgs. Returns null when generation
        /// throws.
        /// </summary>
        public byte[] ConvertHTMLtoPDFA4(string html, PageOrientation orientation = PageOrientation.Portrait, PageSize pageSize = PageSize.A4, string customWkHtmlArgs = null)
        {
            lock (converter)
            {
            byte[] file = null;
            converter.License.SetLicenseKey("LICENSE_OWNER_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER");
            converter.Orientation = orientation;
            converter.Size = pageSize;
            converter.PageHeaderHtml = null;
            converter.PageFooterHtml = null;

            if (!string.IsNullOrEmpty(ShInternalIntegrationSettings.NReco))
            {
                converter.PdfToolPath = ShInternalIntegrationSettings.NReco;
            }

            // Passing null for customWkHtmlArgs clears any arguments left on the shared converter
            // by an earlier call.
            converter.CustomWkHtmlArgs = customWkHtmlArgs;
            try
            {
                file = converter.GeneratePdf(html);
            }
            catch (Exception ex)
            {                
                Logger.Log(ex);
                return null;
            }

            return file;
            }
        }

        /// <summary>
        /// Header and footer are HTML strings handed straight to the converter, and null means
        /// none. Custom arguments are always cleared here, so this overload cannot combine a header
        /// or footer with extra wkhtmltopdf arguments. Returns null when generation throws.
        /// </summary>
        public byte[] ConvertHTMLtoPDFA4(string html, string htmlPageHeader, string htmlPageFooter, PageOrientation orientation = PageOrientation.Portrait, PageSize pageSize = PageSize.A4)
        {
            lock (converter)
            {
            byte[] file = null;
            converter.License.SetLicenseKey("LICENSE_OWNER_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER");
            converter.PageHeaderHtml = htmlPageHeader;
            converter.PageFooterHtml = htmlPageFooter;
            converter.CustomWkHtmlArgs = null;
            converter.Orientation = orientation;
            converter.Size = pageSize;

            if (!string.IsNullOrEmpty(ShInternalIntegrationSettings.NReco))
            {
                converter.PdfToolPath = ShInternalIntegrationSettings.NReco;
            }

            try
            {                
                file = converter.GeneratePdf(html);
            }
            catch (Exception ex)
            {               
                Logger.Log(ex);
                return null;
            }

            return file;
            }
        }

        #endregion
    }
}
