using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using _calvoNor;
using _calvoNor.Localization;

namespace _calvoNor.Localization.Xliff
{
    /// <summary>
    /// Reads the translations from XLIFF 1.2 files named <c>&lt;XliffBaseName&gt;[.&lt;culture&gt;].xlf</c> in the folder
    /// <see cref="XliffLocalizationOptions.ApplicationRoot"/>/<see cref="XliffLocalizationOptions.XliffResourcesRelPath"/>.
    /// The trans-units of a resource are those of the <c>file</c> element whose <c>original</c> attribute is the resource's
    /// original resx name.
    /// </summary>
    public class XliffTranslationDictionaryCachedFactory : IXliffTranslationDictionaryCachedFactory
    {
        private const string XliffExtension = ".xlf";
        private const string NeedsReviewTranslationState = "needs-review-translation";
        private static readonly XNamespace XliffNamespace = "urn:oasis:names:tc:xliff:document:1.2";

        private readonly string _xliffDirectory;
        private readonly bool _useSourceIfNeedsReviewTranslation;
        private readonly ConcurrentDictionary<string, Dictionary<string, string>?> _cache = new();

        public XliffTranslationDictionaryCachedFactory(XliffLocalizationOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            _xliffDirectory = Path.Combine(options.ApplicationRoot, options.XliffResourcesRelPath);
            _useSourceIfNeedsReviewTranslation = options.UseSourceIfNeedsReviewTranslation;
        }

        public Dictionary<string, string>? GetTranslationDictionary(StringLocalizerResourcePath resourcePath, CultureInfo culture, bool reload)
        {
            if (resourcePath == null)
            {
                throw new ArgumentNullException(nameof(resourcePath));
            }

            if (culture == null)
            {
                throw new ArgumentNullException(nameof(culture));
            }

            // A mapping made without an XLIFF base name carries the full path of the assembly
            var xliffBaseName = resourcePath.XliffBaseName ?? String.Empty;
            if (Path.IsPathRooted(xliffBaseName))
            {
                xliffBaseName = Path.GetFileNameWithoutExtension(xliffBaseName);
            }

            var resxName = NormalizeResxName(resourcePath.OriginalResxName);
            var xliffFileName = Utility.GetXliffFileName(xliffBaseName, XliffExtension, culture.Name);
            var resxDataKey = Utility.GetResxDataKey(xliffFileName, resxName);

            if (!reload && _cache.TryGetValue(resxDataKey, out var cachedDictionary))
            {
                return cachedDictionary;
            }

            // The parent culture's translations stand for those this culture's file lacks
            var parentDictionary = String.IsNullOrEmpty(culture.Name)
                ? null
                : GetTranslationDictionary(resourcePath, culture.Parent, reload);

            var fileDictionary = ReadXliffFile(Path.Combine(_xliffDirectory, xliffFileName), resxName);

            Dictionary<string, string>? translationDictionary;
            if (fileDictionary == null)
            {
                translationDictionary = parentDictionary;
            }
            else if (parentDictionary == null)
            {
                translationDictionary = fileDictionary;
            }
            else
            {
                translationDictionary = new Dictionary<string, string>(parentDictionary);
                foreach (var kvp in fileDictionary)
                {
                    translationDictionary[kvp.Key] = kvp.Value;
                }
            }

            _cache[resxDataKey] = translationDictionary;
            return translationDictionary;
        }

        private Dictionary<string, string>? ReadXliffFile(string xliffFilePath, string resxName)
        {
            if (!File.Exists(xliffFilePath))
            {
                return null;
            }

            var document = XDocument.Load(xliffFilePath);
            var files = document.Root?.Elements(XliffNamespace + "file")
                .Where(file => NormalizeResxName((string?) file.Attribute("original")) == resxName)
                .ToList();
            if (files == null || files.Count == 0)
            {
                return null;
            }

            var translationDictionary = new Dictionary<string, string>();
            foreach (var transUnit in files.SelectMany(file => file.Descendants(XliffNamespace + "trans-unit")))
            {
                var id = (string?) transUnit.Attribute("id");
                if (String.IsNullOrEmpty(id))
                {
                    continue;
                }

                var source = transUnit.Element(XliffNamespace + "source");
                var target = transUnit.Element(XliffNamespace + "target");
                if (target != null && _useSourceIfNeedsReviewTranslation
                                   && (string?) target.Attribute("state") == NeedsReviewTranslationState)
                {
                    target = null;
                }

                var text = target ?? source;
                if (text != null)
                {
                    translationDictionary.TryAdd(id, text.Value);
                }
            }

            return translationDictionary;
        }

        private static string NormalizeResxName(string? resxName)
        {
            return (resxName ?? String.Empty).Replace('\\', '/').ToUpper();
        }
    }
}
