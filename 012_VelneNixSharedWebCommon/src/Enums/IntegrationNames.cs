/*
 * Numbers each external integration: business and accounting systems take 1 to 22.
 */
namespace VelneNix.Shared.WebCommon.Enums
{
    public enum IntegrationNames
    {
        Generic = 1,
        Sage50 = 2,
        Sage200 = 3,
        Twinfield = 4,
        Basecone = 5,
        JIWA = 6,
        Sun = 7,
        QuickBooks = 8,
        PASS = 9,
        Xero = 10,
        UPS = 11,
        Trapeze = 12,
        Sage100 = 13,
        Exact = 14,
        Bill = 15,
        MSDynamics365 = 16,
        MSOffice365 = 17,
        NetSuite = 18,
        MYOB = 19,
        Opera = 20,
        QuickBooksDesktop = 21,
        PeopleSoft = 22,

        #region Marketing Integrations

        /// <summary>
        /// Marketing integrations start at 1001, well apart from the first block.
        /// </summary>
        CampaignMonitor = 1001

        #endregion
    }
}
