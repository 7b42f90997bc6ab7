/*
 * Holds two lists of base paths, one for folders and one for files.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IPathSettings
    {
        List<ShBasePath> Folders { get; set; }
        List<ShBasePath> Files { get; set; }
    }
}
