/*
 * Holds compile-time string constants that name localization groups. Because they are const, each
 * value is copied into calling assemblies at compile time, so changing one means rebuilding those
 * callers too.
 */
namespace VelneNix.Shared.BusinessLayer.Localization
{
    public static class SharedKeys
    {
        #region Localization Groups

        public const string KEY_LOGIN = "Login";
        public const string KEY_ADMIN = "Admin";
        public const string KEY_SHARED = "Shared";
        public const string KEY_MODEL = "Model";
        public const string KEY_EMAIL = "Email";
        public const string KEY_HELP = "Help";
        public const string KEY_PRINT = "Print";
        public const string KEY_ATTRIBUTE = "Attribute";
        public const string KEY_USER = "User";
        public const string KEY_COMPANY = "Company";
        /// <summary>
        /// Multi-word group names are joined with no separator, as in this value.
        /// </summary>
        public const string KEY_ORGANIZATION_UNIT = "OrganizationUnit";
        public const string KEY_INTEGRATION = "Integration";
        public const string KEY_TOOLTIPS = "Tooltips";
        public const string KEY_LICENCE = "Licence";

        #endregion
    }
}
