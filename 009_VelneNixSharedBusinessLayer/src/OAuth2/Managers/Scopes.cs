/*
 * Two explicit scope values; None is 0, so it is default(Scopes).
 */
namespace VelneNix.Shared.BusinessLayer.OAuth2.Managers
{
    public enum Scopes
    {
        None = 0,
        All = 1
    }
}
