/*
 * Integration kinds are numbered from 1, so an unset value of 0 matches none.
 */
namespace VelneNix.Shared.WebCommon.Enums
{
    public enum IntegrationTypes
    {
        Generic = 1,
        NativeAPI = 2,
        Sage = 3,
        DataExchange = 4
    }
}
