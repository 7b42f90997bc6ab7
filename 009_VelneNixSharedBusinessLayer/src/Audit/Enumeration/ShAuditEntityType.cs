namespace VelneNix.Shared.BusinessLayer.Audit.Enumeration
{
    /// <summary>
    /// Entity-type numbers of the shared settings files in audit entries
    /// (AuditableEntityAttribute.EntityType). They are the numbers the enterprise EntityType gives
    /// the same settings (PathSettings 100, ClientApplicationSettings 200, ...), so both layers
    /// file their audit entries under one type.
    /// </summary>
    public static class ShAuditEntityType
    {
        /// <summary>Path.config.</summary>
        public const int Settings = 100;
        /// <summary>Client.config.</summary>
        public const int ClientApp = 200;
        /// <summary>Application.config.</summary>
        public const int Application = 300;
        /// <summary>The SSO configuration.</summary>
        public const int Configuration = 400;
        /// <summary>ConnectionStrings.config.</summary>
        public const int ConnectionStrings = 500;
    }
}
