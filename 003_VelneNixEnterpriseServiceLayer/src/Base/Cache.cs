/*
 * Keeps per-client lookup data in the ASP.NET application cache: currencies, terms, taxes grouped
 * by company, the default tax, whether several valid companies exist, two RSS feeds and per-user
 * integration invoice companies. Each key ends in the client application's company name, so
 * clients sharing one process keep separate entries. Getters read through the cache. During a web
 * request a missing entry is loaded, stored with an absolute expiry of 5 or 60 minutes and
 * returned. Outside a request the data is loaded on every call and nothing is cached. Setters
 * replace an entry, or clear it on null so the next read reloads it.
 */
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using Settings = VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Entities;
using VelneNix.Shared.WebCommon.EntityManagers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Caching;

namespace VelneNix.Enterprise.ServiceLayer.Base
{
    /// <summary>
    /// Provides cache management functionality
    /// </summary>
    public static class Cache
    {
        #region Members

        /// <summary>
        /// Key prefixes; each is joined to the client company name, and GROUP_KEY holds the cached
        /// answer of IsMultiCompany rather than company data.
        /// </summary>
        private const string GROUP_KEY = "GroupCompany_";
        private const string CURRENCIES_KEY = "Currencies_";
        private const string TERMS_KEY = "Terms_";

        private const string TAXES_KEY = "Taxes_";
        private const string DEFAULT_TAX_KEY = "Default_Tax";


        private const string RSS_KEY = "RSS_";
        /// <summary>
        /// These two public names do double duty: each is part of an RSS cache key and is also the
        /// setting name passed to ShInternalIntegrationSettings.GetUrl to find the feed address.
        /// </summary>
        public const string RSS_ONE_ARTICLE = "RssOneArticle";
        public const string RSS_LIST = "RssList";

        private const string INTEGRATION_INVOICE_COMPANIES_KEY = "IntegrationInvoiceCompanies";

        public static void SetIntegrationInvoiceCompanies(int userId, IEnumerable<ExternalCompany> value)
        {
            // The key carries the user id and the client company name, so each user of each
            // client application keeps a separate list that expires 60 minutes after it is stored.
            var key = INTEGRATION_INVOICE_COMPANIES_KEY + userId.ToString() + ShConfigurationManager.Instance.ClientApp.CompanyName;

            // A null value removes the entry rather than storing null, since the ASP.NET cache
            // does not accept null values. Outside a web request there is no cache to change.
            if (HttpContext.Current == null)
                return;
            if (value != null)
                HttpContext.Current.Cache.Insert(key, value, null, DateTime.Now.AddMinutes(60), System.Web.Caching.Cache.NoSlidingExpiration);
            else
                HttpContext.Current.Cache.Remove(key);
        }


        /// <summary>
        /// Returns null both outside a web request and when the entry is absent or has passed its
        /// 60 minutes, so callers must be ready to rebuild the list and store it again with
        /// SetIntegrationInvoiceCompanies, whose key is built the same way and must stay in step
        /// with this one.
        /// </summary>
        public static IEnumerable<ExternalCompany> GetIntegrationInvoiceCompanies(int userId)
        {
            var key = INTEGRATION_INVOICE_COMPANIES_KEY + userId.ToString() + ShConfigurationManager.Instance.ClientApp.CompanyName;

            if (HttpContext.Current != null)
                return HttpContext.Current.Cache[key] != null ? (IEnumerable<ExternalCompany>)HttpContext.Current.Cache[key] : null;

            return null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Valid currencies for the current client. Outside a web request the getter loads them
        /// anew on each call; inside one it serves the cached copy for up to 5 minutes.
        /// </summary>
        public static IEnumerable<SlCurrency> Currencies
        {
            get
            {
                var cacheKey = CURRENCIES_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Cache[cacheKey] == null)
                    {
                        var currencies = SlCurrencyCollection.Load(new SlObjectCollectionDescriptor
                        { PageNumber = 1, RowsPerPage = -1 }, SlCurrencyCollection.Filter.AllValid);

                        // A null or empty result is returned but not stored, so every read goes
                        // back to storage until at least one currency exists.
                        if (currencies != null && currencies.Count() > 0)
                        {
                            // Absolute expiry with no sliding window: reads do not extend the
                            // entry, so changes in storage show up within 5 minutes.
                            HttpContext.Current.Cache.Insert(cacheKey, currencies, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
                        }

                        return currencies;
                    }
                    else
                        return (IEnumerable<SlCurrency>)HttpContext.Current.Cache[cacheKey];
                }

                var currencies1 = SlCurrencyCollection.Load(new SlObjectCollectionDescriptor
                { PageNumber = 1, RowsPerPage = -1 }, SlCurrencyCollection.Filter.AllValid);

                return currencies1;
            }
            set
            {
                // Writing through the indexer stores the value with no expiry, unlike the timed
                // insert in the getter, so a list set here stays until cleared or evicted by the
                // cache. The setter uses HttpContext.Current without a null test, so it needs a
                // current request.
                var key = CURRENCIES_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (value == null)
                    HttpContext.Current.Cache.Remove(key);
                else
                    HttpContext.Current.Cache[key] = value;
            }
        }

        /// <summary>
        /// Valid terms, cached the same way as Currencies: 5-minute absolute expiry, nothing stored
        /// when the load is null or empty, and a fresh load on each call outside a web request.
        /// </summary>
        public static IEnumerable<SlTerm> Terms
        {
            get
            {
                var cacheKey = TERMS_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Cache[cacheKey] == null)
                    {
                        var currencies = SlTermCollection.Load(new SlObjectCollectionDescriptor
                        { PageNumber = 1, RowsPerPage = -1 }, SlTermCollection.Filter.AllValid);

                        if (currencies != null && currencies.Count() > 0)
                        {
                            HttpContext.Current.Cache.Insert(cacheKey, currencies, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
                        }

                        return currencies;
                    }
                    else
                        return (IEnumerable<SlTerm>)HttpContext.Current.Cache[cacheKey];
                }

                var currencies1 = SlTermCollection.Load(new SlObjectCollectionDescriptor
                { PageNumber = 1, RowsPerPage = -1 }, SlTermCollection.Filter.AllValid);

                return currencies1;
            }
            set
            {
                var key = TERMS_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (value == null)
                {
                    // Clearing walks every cache entry and removes the one whose key equals this
                    // client's terms key, which has the same outcome as the direct Remove used by
                    // the other setters.
                    var dictionaryEnumerator = HttpContext.Current.Cache.GetEnumerator();
                    var keyToRemove = string.Empty;

                    while (dictionaryEnumerator.MoveNext())
                    {
                        keyToRemove = dictionaryEnumerator.Key.ToString();

                        if (key == keyToRemove)
                            HttpContext.Current.Cache.Remove(key);
                    }
                }
                else
                    HttpContext.Current.Cache[key] = value;
            }
        }

        /// <summary>
        /// Valid taxes keyed by company id, plus key 0 for the taxes loaded with no company.
        /// RetrieveTaxes builds the dictionary, which is kept for 60 minutes.
        /// </summary>
        public static Dictionary<int, IEnumerable<SlTax>> Taxes
        {
            get
            {
                var cacheKey = TAXES_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Cache[cacheKey] == null)
                    {
                        var taxes = RetrieveTaxes();

                        // Unlike Currencies and Terms, the dictionary is stored even when empty,
                        // so a client with no valid companies is not queried again until the entry
                        // expires.
                        HttpContext.Current.Cache.Insert(cacheKey, taxes, null, DateTime.Now.AddMinutes(60), System.Web.Caching.Cache.NoSlidingExpiration);

                        return taxes;
                    }
                    else
                        return (Dictionary<int, IEnumerable<SlTax>>)HttpContext.Current.Cache[cacheKey];
                }

                var taxesTask = RetrieveTaxes();

                return taxesTask;
            }
            set
            {
                var key = TAXES_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (value == null)
                    HttpContext.Current.Cache.Remove(key);
                else
                    HttpContext.Current.Cache[key] = value;
            }
        }

        /// <summary>
        /// Loads all valid companies, then each company's valid taxes. Companies with null or no
        /// taxes get no entry, so readers must look keys up rather than index them. Example:
        /// companies 3 and 7 where only 3 has taxes give the keys 3 and 0. With no valid companies
        /// the dictionary stays empty and has no key 0 either.
        /// </summary>
        private static Dictionary<int, IEnumerable<SlTax>> RetrieveTaxes()
        {
            var taxesDictionary = new Dictionary<int, IEnumerable<SlTax>>();
            var companies = SlCompanyCollection.Load(new SlObjectCollectionDescriptor(), SlCompanyCollection.Filter.AllValid);

            if (companies != null && companies.Count() > 0)
            {
                foreach (SlCompany company in companies)
                {
                    var taxes = SlTaxCollection.Load(new SlObjectCollectionDescriptor
                    { PageNumber = 1, RowsPerPage = -1 }, SlTaxCollection.Filter.AllValid, company.Id);

                    if (taxes != null && taxes.Count() > 0)
                    {
                        taxesDictionary.Add(company.Id, taxes);
                    }
                }

                // The company argument is null here, and the result goes under key 0 even when it
                // is null or empty, unlike the per-company entries above.
                var finalTaxes = SlTaxCollection.Load(new SlObjectCollectionDescriptor
                {
                    PageNumber = 1,
                    RowsPerPage = -1
                }, SlTaxCollection.Filter.AllValid, (object)null);

                taxesDictionary.Add(0, finalTaxes);
            }

            return taxesDictionary;
        }

        /// <summary>
        /// The tax selected by SlTax.Filter.ByDefault, cached for 60 minutes during a web request.
        /// </summary>
        public static SlTax DefaultTax
        {
            get
            {
                // The key ends in the client company name, so each client application keeps its
                // own cached default tax.
                var cacheKey = DEFAULT_TAX_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Cache[cacheKey] == null)
                    {
                        var tax = new SlTax(SlTax.Filter.ByDefault);

                        // Load reports whether a default tax was found; when it fails, null is
                        // returned and nothing is cached, so the next read tries again.
                        if (tax.Load())
                        {
                            HttpContext.Current.Cache.Insert(cacheKey, tax, null, DateTime.Now.AddMinutes(60), System.Web.Caching.Cache.NoSlidingExpiration);
                            return tax;
                        }

                        return null;
                    }
                    else
                        return (SlTax)HttpContext.Current.Cache[cacheKey];
                }

                var taxTask = new SlTax(SlTax.Filter.ByDefault);

                if (taxTask.Load())
                    return taxTask;

                return null;
            }
            set
            {
                var key = DEFAULT_TAX_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (value == null)
                    HttpContext.Current.Cache.Remove(key);
                else
                    HttpContext.Current.Cache[key] = value;
            }
        }

        /// <summary>
        /// True when more than one valid company exists. The getter never returns null; the
        /// nullable type lets the setter take null to clear the cached answer.
        /// </summary>
        public static bool? IsMultiCompany
        {
            get
            {
                var cacheKey = GROUP_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Cache[cacheKey] == null)
                    {
                        var companies = SlCompanyCollection.Load(new SlObjectCollectionDescriptor
                        { PageNumber = 1, RowsPerPage = -1 }, SlCompanyCollection.Filter.AllValid);

                        if (companies != null && companies.Count() > 0)
                        {
                            // Stores the answer, not the companies, for 60 minutes. Example: one
                            // company caches false and three cache true; with none, false is
                            // returned but not cached, so the next read queries again.
                            HttpContext.Current.Cache.Insert(cacheKey, (companies.Count() > 1), null, DateTime.Now.AddMinutes(60), System.Web.Caching.Cache.NoSlidingExpiration);
                        }

                        return (companies != null && companies.Count() > 1);
                    }
                    else
                        return (bool)HttpContext.Current.Cache[cacheKey];
                }

                var validCompanies = SlCompanyCollection.Load(new SlObjectCollectionDescriptor
                { PageNumber = 1, RowsPerPage = -1 }, SlCompanyCollection.Filter.AllValid);

                return (validCompanies.Count() > 1);
            }
            set
            {
                var key = GROUP_KEY + ShConfigurationManager.Instance.ClientApp.CompanyName;

                if (value == null)
                    HttpContext.Current.Cache.Remove(key);
                else
                    HttpContext.Current.Cache[key] = value;
            }
        }

        /// <summary>
        /// Fetches the single-article feed from the address configured under RSS_ONE_ARTICLE,
        /// serving it from the cache for 5 minutes during a web request.
        /// </summary>
        public static async Task<SlRSSFeed> GetRSSFeedLast()
        {
            var cacheKey = RSS_KEY + RSS_ONE_ARTICLE + ShConfigurationManager.Instance.ClientApp.CompanyName;
            SlRSSFeed feed = null;

            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Cache[cacheKey] == null)
                {
                    try
                    {
                        // Any failure while reading is swallowed and leaves feed null; a null feed
                        // is returned but never cached, so a failing feed is retried on the next
                        // call.
                        feed = await RSSManager.Read(Settings.ShInternalIntegrationSettings.GetUrl(RSS_ONE_ARTICLE));
                    }
                    catch
                    {

                    }
                    if (feed != null)
                    {
                        HttpContext.Current.Cache.Insert(cacheKey, feed, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
                    }

                    return feed;
                }
                else
                    return (SlRSSFeed)HttpContext.Current.Cache[cacheKey];
            }


            try
            {
                feed = await RSSManager.Read(Settings.ShInternalIntegrationSettings.GetUrl(RSS_ONE_ARTICLE));
            }
            catch
            {

            }

            return feed;
        }

        /// <summary>
        /// Same flow as GetRSSFeedLast for the list feed configured under RSS_LIST, with its own
        /// cache key so the two feeds expire independently.
        /// </summary>
        public static async Task<SlRSSFeed> GetRSSFeedAll()
        {
            var cacheKey = RSS_KEY + RSS_LIST + ShConfigurationManager.Instance.ClientApp.CompanyName;
            SlRSSFeed feed = null;

            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Cache[cacheKey] == null)
                {
                    try
                    {
                        feed = await RSSManager.Read(Settings.ShInternalIntegrationSettings.GetUrl(RSS_LIST));
                    }
                    catch
                    {

                    }

                    if (feed != null)
                    {
                        HttpContext.Current.Cache.Insert(cacheKey, feed, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
                    }

                    return feed;
                }
                else
                    return (SlRSSFeed)HttpContext.Current.Cache[cacheKey];
            }


            try
            {
                feed = await RSSManager.Read(Settings.ShInternalIntegrationSettings.GetUrl(RSS_LIST));
            }
            catch
            {

            }

            return feed;
        }
        #endregion
    }
}
