namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Entity names as an integration filter gives them (IsSupported matches them exactly).
    /// </summary>
    public static class Entities
    {
        public const string INVOICE = "Invoice";
    }
}
