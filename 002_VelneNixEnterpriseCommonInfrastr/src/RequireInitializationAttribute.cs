/*
 * Action filter for controllers that checks three conditions: that a main company exists, that at
 * least one currency exists, and that both an order and a requisition number scheme exist. If any
 * check fails, the action is replaced by a redirect to ~/Errors/RequiredInformationMissing. Each
 * check's result, whether pass or fail, is stored in the ASP.NET cache under its own key with an
 * absolute expiry CashDuration seconds ahead. The database is therefore queried for a check only
 * when its entry is missing, and a fixed setup can stay blocked until a cached false expires. All
 * three checks run even after one has failed, so every key is filled in. When CashDuration is zero
 * or less, no checks run and every request passes.
 */
using System;
using System.Linq;
using System.Web.Caching;
using System.Web.Mvc;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public class RequireInitializationAttribute : ActionFilterAttribute
    {
        private const string MAINCOMPANY_CASH_KEY = "main_company_initialized";
        private const string CURRENCY_CASH_KEY = "currency_initialized";
        private const string NUMBERSCHEME_CASH_KEY = "number_scheme_initialized";

        /// <summary>
        /// Lifetime in seconds of each cached check result, 60 by default; a value of zero or less
        /// turns off the whole filter, not just the caching.
        /// </summary>
        public int CashDuration { get; set; }

        public RequireInitializationAttribute() { CashDuration = 60;  }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (CashDuration > 0)
            {
                // Starts as passing and is cleared by any failing check; the redirect is decided
                // only after all three checks have run.
                bool result_flag = true;

                // Main company checking
                object main_company_cash = filterContext.HttpContext.Cache[MAINCOMPANY_CASH_KEY];
                // A null entry means it was never stored or has expired, so the check is run
                // again; otherwise the cached bool is used as it is.
                if (main_company_cash == null)
                {
                    if (!Company.MainCompany.Exists)
                    {
                        // With CashDuration 60, a failed company check is remembered for one
                        // minute and then run again. Cache.Add does not overwrite an entry that
                        // already exists, so if two requests race, the first value stored is kept.
                        filterContext.HttpContext.Cache.Add(MAINCOMPANY_CASH_KEY, false, null,
                                             DateTime.Now.AddSeconds(CashDuration), Cache.NoSlidingExpiration,
                                             CacheItemPriority.Normal, null);
                        result_flag = false;
                    } else
                        filterContext.HttpContext.Cache.Add(MAINCOMPANY_CASH_KEY, true, null,
                                             DateTime.Now.AddSeconds(CashDuration), Cache.NoSlidingExpiration,
                                             CacheItemPriority.Normal, null);
                } else
                    if (!(bool) main_company_cash) 
                        result_flag = false;


                // Valid currency checking
                object currency_cash = filterContext.HttpContext.Cache[CURRENCY_CASH_KEY];
                if (currency_cash == null)
                {
                    CurrencyCollection currs = new CurrencyCollection(CurrencyCollection.Filter.All);
                    currs.RowsPerPage = -1;
                    currs.Load();
                    // An empty collection after loading fails the currency check.
                    if (currs.Count == 0)
                    {
                        filterContext.HttpContext.Cache.Add(CURRENCY_CASH_KEY, false, null,
                                             DateTime.Now.AddSeconds(CashDuration), Cache.NoSlidingExpiration,
                                             CacheItemPriority.Normal, null);
                        result_flag = false;
                    }
                    else
                        filterContext.HttpContext.Cache.Add(CURRENCY_CASH_KEY, true, null,
                                             DateTime.Now.AddSeconds(CashDuration), Cache.NoSlidingExpiration,
                                             CacheItemPriority.Normal, null);

                }
                else
                    if (!(bool) currency_cash)
                        result_flag = false;



                // Number scheme checking
                object number_scheme_cash = filterContext.HttpContext.Cache[NUMBERSCHEME_CASH_KEY];
                if (number_scheme_cash == null)
                {
                    NumberSchemeCollection number_schemes = new NumberSchemeCollection(NumberSchemeCollection.Filter.All);
                    bool loaded = number_schemes.Load();
                    // FirstOrDefault yields null when no scheme of that type was loaded, and that
                    // null fails the check below.
                    NumberScheme order_scheme = number_schemes.FirstOrDefault(x => x.Type == NumberScheme.SchemeType.Order);
                    NumberScheme requisition_scheme = number_schemes.FirstOrDefault(x => x.Type == NumberScheme.SchemeType.Requisition);
                    // Both schemes a purchase request numbers itself by (its order and its
                    // requisition number) must exist, and a failed load counts as missing.
                    if (!loaded || order_scheme == null || requisition_scheme == null)
                    {
                        filterContext.HttpContext.Cache.Add(NUMBERSCHEME_CASH_KEY, false, null,
                                             DateTime.Now.AddSeconds(CashDuration), Cache.NoSlidingExpiration,
                                             CacheItemPriority.Normal, null);
                        result_flag = false;
                    }
                    else
                        filterContext.HttpContext.Cache.Add(NUMBERSCHEME_CASH_KEY, true, null,
                                             DateTime.Now.AddSeconds(CashDuration), Cache.NoSlidingExpiration,
                                             CacheItemPriority.Normal, null);
                }
                else
                    if (!(bool) number_scheme_cash)
                        result_flag = false;



                // If we've got errored variable - set errors
                if (!result_flag)
                    filterContext.Result = new RedirectResult("~/Errors/RequiredInformationMissing");
            }
        }
    }
}
