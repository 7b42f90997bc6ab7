using System.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.BusinessLayer.Shared.Managers
{
    /// <summary>
    /// Tells which modules of the application are visible, from the module list of the client
    /// application settings.
    /// </summary>
    public static class ModuleManager
    {
        public const string VELNENIX_MODULE_NAME = "VelneNix";
        public const string STOCKROOM_MODULE_NAME = "StockRoom";
        public const string WORKSORDER_MODULE_NAME = "Requesting";
        public const string ASSET_MANAGER_MODULE_NAME = "AssetManager";
        public const string FLEET_MANAGER_MODULE_NAME = "FleetManager";

        public static bool IsVelneNixVisible => GetModuleVisibility(VELNENIX_MODULE_NAME);
        public static bool IsStockRoomVisible => GetModuleVisibility(STOCKROOM_MODULE_NAME);
        public static bool IsWorksOrderVisible => GetModuleVisibility(WORKSORDER_MODULE_NAME);
        public static bool IsAssetManagerVisible => GetModuleVisibility(ASSET_MANAGER_MODULE_NAME);
        public static bool IsFleetManagerVisible => GetModuleVisibility(FLEET_MANAGER_MODULE_NAME);

        /// <summary>
        /// True when a module of that exact name is listed and visible; the first match decides.
        /// </summary>
        public static bool GetModuleVisibility(string moduleName)
        {
            var module = ShConfigurationManager.Instance.Modules?.ModuleVisibility?.FirstOrDefault(m => m.Name == moduleName);
            return module != null && module.Visible;
        }
    }
}
