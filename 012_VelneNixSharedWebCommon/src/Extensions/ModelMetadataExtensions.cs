/*
 * Attaches autocomplete settings to model metadata by writing the controller and action names into
 * AdditionalValues under the two public keys, replacing any earlier values for that property.
 */
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class ModelMetadataExtensions
    {
        public const string AutoCompleteControllerKey = "AutoCompleteController";
        public const string AutoCompleteActionKey = "AutoCompleteAction";

        public static void SetAutoComplete(this ModelMetadata metadata, string controller, string action)
        {
            metadata.AdditionalValues[AutoCompleteControllerKey] = controller;
            metadata.AdditionalValues[AutoCompleteActionKey] = action;
        }
    }
}
