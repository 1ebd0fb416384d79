using System;
using System.Collections.Generic;
using System.Globalization;
using _calvoNor.Localization;

namespace _calvoNor.Localization.Xliff
{
    /// <summary>
    /// Reads the translations of a resource from the XLIFF files and keeps them once read.
    /// </summary>
    public interface IXliffTranslationDictionaryCachedFactory
    {
        /// <summary>
        /// Gets the translations (trans-unit id → text) of the resource for the culture, falling back to its parent cultures.
        /// </summary>
        /// <param name="resourcePath">The XLIFF base name and the original resx name of the resource.</param>
        /// <param name="culture">The culture of the translations.</param>
        /// <param name="reload">Read the files again even if they were read before.</param>
        /// <returns>The translations, or null if no XLIFF file holds the resource.</returns>
        Dictionary<string, string>? GetTranslationDictionary(StringLocalizerResourcePath resourcePath, CultureInfo culture, bool reload);
    }
}
