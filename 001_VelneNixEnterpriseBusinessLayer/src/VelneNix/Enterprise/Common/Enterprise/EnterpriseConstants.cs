namespace VelneNix.Enterprise.Common.Enterprise
{
    /// <summary>
    /// Constant values shared by the enterprise layers.
    /// </summary>
    public static class EnterpriseConstants
    {
        /// <summary>
        /// The row count reported when a collection does not load.
        /// </summary>
        public const int ZeroValue = 0;
    }
}
