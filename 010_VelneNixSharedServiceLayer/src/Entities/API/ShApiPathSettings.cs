/*
 * Lists folder and file path entries, as ShBasePath items, for the API layer and converts
 * implicitly from ShPathSettings.
 */
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Interfaces;
using System.Collections.Generic;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiPathSettings : IPathSettings
    {
        public List<ShBasePath> Folders { get; set; }

        public List<ShBasePath> Files { get; set; }

        /// <summary>
        /// A null ShPathSettings converts to null; otherwise Folders and Files are taken from it as
        /// they are, with no filtering.
        /// </summary>
        public static implicit operator ShApiPathSettings(ShPathSettings setting)
        {
            if (setting != null)
            {
                return new ShApiPathSettings()
                {
                    Folders = setting.Folders,
                    Files = setting.Files
                };
            }
            else
            {
                return null;
            }
        }
    }
}
