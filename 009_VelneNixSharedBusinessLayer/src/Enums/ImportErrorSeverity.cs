/*
 * Ranks import messages from None, which is zero, through Warning to Error.
 */
namespace VelneNix.Shared.BusinessLayer.Enums
{
    public enum ImportErrorSeverity
    {
        None,
        Warning,
        Error
    }
}
