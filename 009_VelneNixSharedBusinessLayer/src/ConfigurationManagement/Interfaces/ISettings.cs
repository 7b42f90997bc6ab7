/*
 * A settings object that reports the name of its file.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Interfaces
{
    public interface ISettings
    {
        string FileName { get; }
    }
}
