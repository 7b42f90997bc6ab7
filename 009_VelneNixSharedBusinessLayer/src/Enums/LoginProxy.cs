/*
 * Numbers login routes from zero to three, with Standard as zero.
 */
namespace VelneNix.Shared.BusinessLayer.Enums
{
    public enum LoginProxy
    {
        Standard = 0,
        Dna = 1,
        Mobile = 2,
        SSO = 3
    }
}
