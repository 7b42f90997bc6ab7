/*
 * Holds the paging request sent by a selector: a search term, a page number and an optional page
 * size. The properties wrap their fields with no checks, so an unset Page stays 0 and an unset
 * Page_limit stays null.
 */
namespace VelneNix.Shared.WebCommon.UI
{
    public class SelectorParamModel
    {
        private string q; // Search term
        
        private int page; // Page 

        private int? page_limit; // Page limit

        public string Q
        {
            get
            {
                return q;
            }

            set
            {
                q = value;
            }
        }

        public int Page
        {
            get
            {
                return page;
            }

            set
            {
                page = value;
            }
        }

        public int? Page_limit
        {
            get
            {
                return page_limit;
            }

            set
            {
                page_limit = value;
            }
        }
    }
}
