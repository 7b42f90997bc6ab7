/*
 * Binds DateTime values from MVC request input by trying a fixed order of formats and reporting
 * failures as model errors. Missing or empty input binds to null with no error. Any other text
 * either parses or yields null plus an error under the model name.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;
using System.Globalization;
using System.Web.Mvc;

namespace VelneNix.Shared.ModelBinders
{
    public class DateTimeModelBinder : IModelBinder
    {
        #region Public Methods

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            ValueProviderResult valueResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            if (valueResult == null)
            {
                return null;
            }

            string date = valueResult.AttemptedValue;

            if (string.IsNullOrEmpty(date))
                return null;

            // Recording the attempted value lets the form redisplay what was typed when binding
            // fails.
            bindingContext.ModelState.SetModelValue(bindingContext.ModelName, bindingContext.ValueProvider.GetValue(bindingContext.ModelName));

            try
            {
                DateTime result = DateTime.MinValue;

                // Both configured formats are matched exactly under the invariant culture, so
                // input in either shape parses the same on any server.
                if (DateTime.TryParseExact(date, ShConfigurationManager.Instance.Formatting.DotNetDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                    return result;

                if (DateTime.TryParseExact(date, ShConfigurationManager.Instance.Formatting.TableDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                    return result;

                // As a last resort, a free-form parse uses the current thread culture, so any
                // further accepted forms vary with the server's culture settings.
                if (DateTime.TryParse(date, out result))
                    return result;

                // An unparseable date yields null and adds a model error, as does a parse that
                // throws.
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, string.Format("\"{0}\" is invalid.", bindingContext.ModelName));
                return null;
            }
            catch (Exception)
            {
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, string.Format("\"{0}\" is invalid.", bindingContext.ModelName));
                return null;
            }
        }

        #endregion Public Methods
    }
}
