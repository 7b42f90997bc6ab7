/*
 * Reads enum members by reflection to build select-list items, find a related type name, and test
 * for or fetch attributes on enum values. Each lookup turns a value back into its member through
 * ToString and GetMember. The methods that index that result with [0] therefore expect a defined,
 * named member. GetCustomAttributeForEnumValue uses FirstOrDefault and returns null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Shared.WebCommon.Helpers
{
    public class EnumHelper
    {
        #region Methods

        public static List<SelectListItem> GetEnumList(Type enumType, bool sortByTextAsc = false)
        {
            List<SelectListItem> listItem = new List<SelectListItem>();

            // Each value becomes an item whose Value is the member's number and whose Text comes
            // from ToLocalizedString, and members marked with InvisibleAttribute are left out. The
            // unboxing to int requires an enum backed by int.
            foreach (var item in enumType.GetEnumValues())
                if (!GetIfInvisible(enumType, item))
                    listItem.Add(new SelectListItem
                    {
                        Value = ((int)item).ToString(),
                        Text = ((Enum)item).ToLocalizedString()
                    });

            if (sortByTextAsc)
                listItem = listItem.OrderBy(x => x.Text).ToList();

            return listItem;
        }

        /// <summary>
        /// Returns the Name of the member's RelatedTypeAttribute, or an empty string when the
        /// member has none.
        /// </summary>
        public static string GetEnumRelatedType(Type enumType, object enumValue)
        {
            // Gets enum default value
            MemberInfo[] memberInfo = enumType.GetMember(enumValue.ToString());

            // Gets RelatedClassAttribute
            RelatedTypeAttribute attribute = (RelatedTypeAttribute)Attribute.GetCustomAttribute(memberInfo[0], typeof(RelatedTypeAttribute));

            if (attribute != null)
                return attribute.Name;

            return string.Empty;
        }

        private static bool GetIfInvisible(Type enumType, object enumValue)
        {
            // Gets enum default value
            MemberInfo[] memberInfo = enumType.GetMember(enumValue.ToString());

            // Gets InvisibleAttribute
            object[] invisibleAttributes = memberInfo[0].GetCustomAttributes(typeof(InvisibleAttribute), false);

            if (invisibleAttributes != null && invisibleAttributes.Length > 0)
                return true;
            else
                return false;
        }

        public static bool CheckIfCustomAttributeExists<T>(Enum enumValue) where T : Attribute
        {
            return GetCustomAttributeForEnumValue<T>(enumValue) != null;
        }

        public static IEnumerable<TEnum> GetAllEnumValuesWithAttribute<TEnum, TAttribute>()
            where TEnum : struct, IConvertible, IComparable, IFormattable
            where TAttribute : Attribute
        {
            var enumType = typeof(TEnum);

            // Passing a FieldInfo selects the private provider overload rather than the Enum one.
            // Enum fields without the attribute, including the runtime's backing value field, are
            // filtered out, and the list is built at once.
            return (from field in enumType.GetFields()
                    where CheckIfCustomAttributeExists<TAttribute>(field)
                    select (TEnum)Enum.Parse(enumType, field.Name)).ToList();
        }

        public static T GetCustomAttributeForEnumValue<T>(Enum enumValue) where T : Attribute
        {

            MemberInfo memberInfo = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault();

            if (memberInfo == null) return null;

            return memberInfo.GetCustomAttribute<T>();
        }

        private static bool CheckIfCustomAttributeExists<T>(ICustomAttributeProvider source) where T : Attribute
        {
            var atts = source.GetCustomAttributes(typeof(T), false);
            return atts != null ? atts.Count() > 0 : false;
        }

        #endregion
    }
}
