using VelneNix.Shared.BusinessLayer.Localization;

namespace VelneNix.Enterprise.BusinessLayer.Localization
{
    /// <summary>
    /// Names of the resource groups that localized texts are looked up in.
    /// </summary>
    public static class LocalizedResources
    {
        public static class Group
        {
            public const string Email = SharedKeys.KEY_EMAIL;
        }
    }
}
