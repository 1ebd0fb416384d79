/*
 * Looks up localized strings for type T in XLIFF translation dictionaries, which come from a
 * cached factory keyed by a resource path and a culture. The culture is either fixed at
 * construction or read from the current UI culture on each call. Both indexers send the name
 * through GetStringSafely, which picks either this instance's own dictionary or a resource path
 * parsed from the name. When no translation is found, they return the name itself.
 * GetTranslationDictionary keeps the last dictionary and its culture under a lock. WithCulture
 * clones a localizer with a fixed culture, starting from either the framework's StringLocalizer<T>
 * wrapper or an XliffStringLocalizer<T>.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Schema;
using _calvoNor;
using _calvoNor.Localization.Xliff;
using Microsoft.Extensions.Localization;

namespace _calvoNor.Localization.Xliff
{
    /// <summary>
    /// Implements the data accessor interface so that WithCulture can read the factory and resource
    /// path back out of an instance and pass them to a new one.
    /// </summary>
    public class XliffStringLocalizer<T> : IStringLocalizer<T>, IXliffStringLocalizerDataAccessor
    {
        private readonly IXliffTranslationDictionaryCachedFactory _xliffTranslationDictionaryCachedFactory;
        private readonly StringLocalizerResourcePath _resourcePath;
        /// <summary>
        /// When non-null, this culture replaces CultureInfo.CurrentUICulture for both lookup and
        /// string.Format; WithCulture sets it through the three-argument constructor.
        /// </summary>
        private readonly CultureInfo? _fixedCulture;

        /// <summary>
        /// Together with _cachedLocalizedStrings this caches only the dictionary for _resourcePath;
        /// names that parse to other paths bypass it. Both fields are read and written only inside
        /// lock (_lock).
        /// </summary>
        private CultureInfo? _cachedCulture;
        private Dictionary<string, string>? _cachedLocalizedStrings;

        private readonly object _lock;

        public XliffStringLocalizer(IXliffTranslationDictionaryCachedFactory xliffTranslationDictionaryCachedFactory, StringLocalizerResourcePath resourcePath, CultureInfo? fixedCulture = null)
        {
            _xliffTranslationDictionaryCachedFactory =
                xliffTranslationDictionaryCachedFactory ?? throw new ArgumentNullException(nameof(xliffTranslationDictionaryCachedFactory));

            _resourcePath = resourcePath;
            _fixedCulture = fixedCulture;
            _lock = new object();
        }

        /// <summary>
        /// Never changes current; it returns a new instance of the same XLIFF localizer type with
        /// culture fixed, or throws ArgumentException for any other localizer type.
        /// </summary>
        public static IStringLocalizer<T> WithCulture(IStringLocalizer<T> current, CultureInfo culture)
        {
            if (current == null)
            {
                throw new ArgumentNullException(nameof(current));
            }

            if (culture == null)
            {
                throw new ArgumentNullException(nameof(culture));
            }

            var currType = current.GetType();
            // Generic type names carry an arity suffix, so "StringLocalizer`1" has its backtick at
            // index 15 and Substring(0, 15) yields "StringLocalizer" for the comparisons below.
            var typeBaseIdx = currType.Name.IndexOf('`');
            if (currType.IsGenericType && typeBaseIdx >= 0)
            {
                if (currType.Name.Substring(0, typeBaseIdx) == "StringLocalizer")
                {
                    // Microsoft's StringLocalizer<T>
                    var underlyingLocalizer = currType.GetField("_localizer",
                        BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(current);
                    // Reads the wrapper's private "_localizer" field by reflection; if that field
                    // is missing or null, control falls through to the exception below.
                    if (underlyingLocalizer != null)
                    {
                        if (underlyingLocalizer is IXliffStringLocalizerDataAccessor xliffStringLocalizerData)
                        {
                            // The arguments (factory, resource path, culture) select the public
                            // constructor, with culture filling the optional fixedCulture
                            // parameter.
                            return (IStringLocalizer<T>) (Activator.CreateInstance(underlyingLocalizer.GetType(),
                                xliffStringLocalizerData.XliffTranslationDictionaryCachedFactory, xliffStringLocalizerData.ResourcePath, culture)
                                                          ?? throw new ArgumentException("The StringLocalizer<T>._localizer must be an instance of IXliffStringLocalizerDataAccessor (which is actually a XliffStringLocalizer<T>)!"));
                        }
                        else
                        {
                            throw new ArgumentException("The StringLocalizer<T>._localizer must be an instance of IXliffStringLocalizerDataAccessor (which is actually a XliffStringLocalizer<T>)!");
                        }
                    }
                    throw new ArgumentException("The StringLocalizer<T> must have a '_localizer' field with non null value!");
                }

                if (currType.Name.Substring(0, typeBaseIdx) == "XliffStringLocalizer")
                {
                    // My XliffStringLocalizer<T>
                    var curXliffStringLocalizer = current as IXliffStringLocalizerDataAccessor;
                    if (curXliffStringLocalizer != null)
                    {
                        return (IStringLocalizer<T>) (Activator.CreateInstance(current.GetType(),
                            curXliffStringLocalizer.XliffTranslationDictionaryCachedFactory, curXliffStringLocalizer.ResourcePath, culture)
                                                      ?? throw new ArgumentException("The XliffStringLocalizer<T> must be an instance of IXliffStringLocalizerDataAccessor!"));
                    }
                    else
                    {
                        throw new ArgumentException("The XliffStringLocalizer<T> must be an instance of IXliffStringLocalizerDataAccessor!");
                    }
                }
            }

            throw new ArgumentException($"The {nameof(current)} must be an instance of either StringLocalizer<T> or XliffStringLocalizer<T> instead of {currType.FullName}!");
        }

        protected Dictionary<string, string>? GetTranslationDictionary()
        {
            var culture = _fixedCulture ?? CultureInfo.CurrentUICulture;

            lock (_lock)
            {
                // The first call always loads, because a null _cachedCulture gives a null LCID
                // that never equals a real one. After that, a reload happens only when the LCID
                // changes, so two cultures that share an LCID share one cached dictionary.
                if (_cachedCulture?.LCID != culture.LCID)
                {
                    // The factory may return null; that null is cached and the callers treat it as
                    // having no translations.
                    _cachedLocalizedStrings = _xliffTranslationDictionaryCachedFactory.GetTranslationDictionary(_resourcePath, culture, false);
                    _cachedCulture = culture;
                }

                return _cachedLocalizedStrings;
            }
        }

        /// <summary>
        /// Returns null rather than throwing when no translation exists. The full name is always
        /// the dictionary key. The dot and slash positions only choose which dictionary to search:
        /// "Title" uses this instance's own dictionary, "Views/Home" uses base "Views" with an
        /// empty resx name, "Home.Title" uses this instance's base name with resx "Home", and
        /// "Views/Home.Title" uses base "Views" with resx "Home".
        /// </summary>
        protected string? GetStringSafely(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            StringLocalizerResourcePath resourcePathToUse;

            var lastDotIdx = name.LastIndexOf('.');
            if (lastDotIdx == -1)
            {
                // There is no resource path specified, use the default
                var lastSlashIdx = name.LastIndexOf('/');
                if (lastSlashIdx == -1)
                {
                    // Only a single string is given - no resource file specified, no key name have been specified (not even an empty key name prefix)
                    var translationDictionary = GetTranslationDictionary();
                    {
                        return translationDictionary != null && translationDictionary.TryGetValue(name, out var value)
                            ? value
                            : null;
                    }
                }

                resourcePathToUse = new StringLocalizerResourcePath(name.Substring(0, lastSlashIdx), String.Empty);
            }
            else
            {
                var lastSlashIdx = name.LastIndexOf('/');
                if (lastSlashIdx == -1)
                {
                    // The default xliff resource
                    resourcePathToUse = new StringLocalizerResourcePath(_resourcePath.XliffBaseName, name.Substring(0, lastDotIdx));
                }
                else
                {
                    // A new xlff resource

                    resourcePathToUse = new StringLocalizerResourcePath(name.Substring(0, lastSlashIdx),
                        name.Substring(lastSlashIdx + 1, lastDotIdx-lastSlashIdx-1));
                }
            }

            // Lookups on a parsed path call the factory every time, because this instance's cache
            // holds only its own path.
            var trnslDict =
                _xliffTranslationDictionaryCachedFactory.GetTranslationDictionary(resourcePathToUse, _fixedCulture ?? CultureInfo.CurrentUICulture, false);
            return trnslDict != null && trnslDict.TryGetValue(name, out var val) ? val : null;
        }

        public virtual LocalizedString this[string name]
        {
            get
            {
                if (name == null)
                {
                    throw new ArgumentNullException(nameof(name));
                }

                var value = GetStringSafely(name);
                // A missing translation yields the name as the value with resourceNotFound true.
                // The search location records this instance's path, even when the name pointed to
                // another one.
                return new LocalizedString(name, value ?? name, resourceNotFound: value == null,
                    $"xliffBaseName={_resourcePath.XliffBaseName};originalResxName={_resourcePath.OriginalResxName}");
            }
        }

        public virtual LocalizedString this[string name, params object[] arguments]
        {
            get
            {
                // Unlike the single-argument indexer, an empty name is also rejected here, and
                // with ArgumentNullException.
                if (String.IsNullOrEmpty(name))
                {
                    throw new ArgumentNullException(nameof(name));
                }

                var actualValue = GetStringSafely(name);
                // Formatting happens only when arguments is non-null and non-empty; for "{0}
                // items" with [3] the result is "3 items", while with no arguments the braces are
                // left as they are. A missing translation formats the name itself.
                var value = !(arguments is { Length: > 0 })
                    ? actualValue ?? name
                    : string.Format(_fixedCulture ?? CultureInfo.CurrentUICulture, actualValue ?? name, arguments);
                return new LocalizedString(name, value, resourceNotFound: actualValue == null,
                    $"xliffBaseName={_resourcePath.XliffBaseName};originalResxName={_resourcePath.OriginalResxName}");
            }
        }

        /// <summary>
        /// includeParentCultures is not used. Because this is an iterator, the dictionary and
        /// culture are fetched when enumeration begins, not when the method is called. Only this
        /// instance's own resource path is listed.
        /// </summary>
        public virtual IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
        {
            var translationDictionary = GetTranslationDictionary();
            if (translationDictionary != null)
            {
                foreach (var kvp in translationDictionary)
                {
                    yield return new LocalizedString(kvp.Key, kvp.Value, resourceNotFound: false,
                        $"xliffBaseName={_resourcePath.XliffBaseName};originalResxName={_resourcePath.OriginalResxName}");
                }
            }
        }

        /// <summary>
        /// Along with ResourcePath, this is what WithCulture reads to rebuild an instance with the
        /// same factory and path.
        /// </summary>
        public virtual IXliffTranslationDictionaryCachedFactory XliffTranslationDictionaryCachedFactory => _xliffTranslationDictionaryCachedFactory;

        public virtual StringLocalizerResourcePath ResourcePath => _resourcePath;
    }
}
