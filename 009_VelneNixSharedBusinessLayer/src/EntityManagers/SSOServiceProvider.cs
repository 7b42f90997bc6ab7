/*
 * Numbers single sign-on providers from one, with None as zero.
 */
namespace VelneNix.Shared.BusinessLayer.EntityManagers
{
    public enum SSOServiceProvider
    {
        None = 0,
        OneLogin = 1,
        OKTA = 2,
        My1Login = 3,
        Centrify = 4,
        ADFS = 5,
        Azure = 6
    }
}
