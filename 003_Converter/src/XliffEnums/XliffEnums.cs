using System;
using System.Text;
using Microsoft.Extensions.Localization;


namespace Converter.XliffEnums
{
    /// <summary>
    /// Lets callers look up resources by a RESOURCES enum member instead of a string, using the
    /// member's name as the key.
    /// </summary>
    public static class XliffStringLocalizerEnumExtension
    {
        /// <summary>
        /// The arguments are passed on to fill the format placeholders of the looked-up string.
        /// </summary>
        public static LocalizedString GetString(this IStringLocalizer<RESOURCES> stringLocalizer, RESOURCES enumVal, params Object[] arguments)
            => stringLocalizer.GetString(enumVal.ToString(), arguments);

        public static LocalizedString GetString(this IStringLocalizer<RESOURCES> stringLocalizer, RESOURCES enumVal)
            => stringLocalizer.GetString(enumVal.ToString());
        /// <summary>
        /// Short alias that behaves the same as the matching GetString overload above.
        /// </summary>
        public static LocalizedString _(this IStringLocalizer<RESOURCES> stringLocalizer, RESOURCES enumVal, params Object[] arguments)
            => stringLocalizer.GetString(enumVal.ToString(), arguments);
        public static LocalizedString _(this IStringLocalizer<RESOURCES> stringLocalizer, RESOURCES enumVal)
            => stringLocalizer.GetString(enumVal.ToString());
    }
}
