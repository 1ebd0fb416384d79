using Microsoft.Extensions.Localization;

namespace SlideConverterManaged.XliffEnums
{
    /// <summary>
    /// Provides extension methods to simplify getting localized strings using <see cref="IStringLocalizer"/>.
    /// This extension adds support for getting translations from Xliff translation files by providing enumerated XLIFF identifiers.
    /// </summary>
    public static class XliffStringLocalizerEnumExtension
    {
        /// <summary>
        /// Get the resource string by the resource key. This extension adds support for getting translations from Xliff translation files by providing enumerated XLIFF identifiers.
        /// </summary>
        /// <param name="stringLocalizer">The localizer to look the resource up with.</param>
        /// <param name="enumVal">The key for the resource.</param>
        /// <param name="arguments">The format placeholder arguments if resource has any.</param>
        /// <returns>LocalizedString containing the success status of the request, the value of the resource and the provided search key.</returns>
        public static LocalizedString GetString(this IStringLocalizer<SHAREDRESOURCES> stringLocalizer, SHAREDRESOURCES enumVal, params object[] arguments)
        {
            return stringLocalizer.GetString(enumVal.ToString(), arguments);
        }

        /// <summary>
        /// Get the resource string by the resource key. This extension adds support for getting translations from Xliff translation files by providing enumerated XLIFF identifiers.
        /// </summary>
        /// <param name="stringLocalizer">The localizer to look the resource up with.</param>
        /// <param name="enumVal">The key for the resource.</param>
        /// <returns>LocalizedString containing the success status of the request, the value of the resource and the provided search key.</returns>
        public static LocalizedString GetString(this IStringLocalizer<SHAREDRESOURCES> stringLocalizer, SHAREDRESOURCES enumVal)
        {
            return stringLocalizer.GetString(enumVal.ToString());
        }

        /// <summary>
        /// Get the resource string by the resource key. This extension adds support for getting translations from Xliff translation files by providing enumerated XLIFF identifiers.
        /// This is an alias for <see cref="GetString(IStringLocalizer{SHAREDRESOURCES}, SHAREDRESOURCES, object[])" /> to simplify calling it.
        /// </summary>
        /// <param name="stringLocalizer">The localizer to look the resource up with.</param>
        /// <param name="enumVal">The key for the resource.</param>
        /// <param name="arguments">The format placeholder arguments if resource has any.</param>
        /// <returns>LocalizedString containing the success status of the request, the value of the resource and the provided search key.</returns>
        public static LocalizedString _(this IStringLocalizer<SHAREDRESOURCES> stringLocalizer, SHAREDRESOURCES enumVal, params object[] arguments)
        {
            return stringLocalizer.GetString(enumVal.ToString(), arguments);
        }

        /// <summary>
        /// Get the resource string by the resource key. This extension adds support for getting translations from Xliff translation files by providing enumerated XLIFF identifiers.
        /// This is an alias for <see cref="GetString(IStringLocalizer{SHAREDRESOURCES}, SHAREDRESOURCES)" /> to simplify calling it.
        /// </summary>
        /// <param name="stringLocalizer">The localizer to look the resource up with.</param>
        /// <param name="enumVal">The key for the resource.</param>
        /// <returns>LocalizedString containing the success status of the request, the value of the resource and the provided search key.</returns>
        public static LocalizedString _(this IStringLocalizer<SHAREDRESOURCES> stringLocalizer, SHAREDRESOURCES enumVal)
        {
            return stringLocalizer.GetString(enumVal.ToString());
        }
    }
}
