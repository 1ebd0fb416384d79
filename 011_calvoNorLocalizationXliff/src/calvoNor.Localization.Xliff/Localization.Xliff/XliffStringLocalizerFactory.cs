using System;
using System.Linq;
using _calvoNor;
using _calvoNor.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace _calvoNor.Localization.Xliff
{
    /// <summary>
    /// Creates the <see cref="XliffStringLocalizer{T}"/> of a resource type, using the mappings of the
    /// <see cref="XliffLocalizationOptions"/> or, without a mapping, the resource path of the type itself.
    /// </summary>
    public class XliffStringLocalizerFactory : IStringLocalizerFactory
    {
        private readonly XliffLocalizationOptions _options;
        private readonly IXliffTranslationDictionaryCachedFactory _xliffTranslationDictionaryCachedFactory;

        public XliffStringLocalizerFactory(IOptions<XliffLocalizationOptions> localizationOptions)
        {
            _options = localizationOptions?.Value ?? throw new ArgumentNullException(nameof(localizationOptions));
            _xliffTranslationDictionaryCachedFactory = new XliffTranslationDictionaryCachedFactory(_options);
        }

        public IStringLocalizer Create(Type resourceSource)
        {
            if (resourceSource == null)
            {
                throw new ArgumentNullException(nameof(resourceSource));
            }

            var resourcePath = GetResourcePath(resourceSource);
            return (IStringLocalizer) (Activator.CreateInstance(typeof(XliffStringLocalizer<>).MakeGenericType(resourceSource),
                                           _xliffTranslationDictionaryCachedFactory, resourcePath, null)
                                       ?? throw new InvalidOperationException($"Cannot create XliffStringLocalizer<{resourceSource}>!"));
        }

        public IStringLocalizer Create(string baseName, string location)
        {
            var resourceSource = Type.GetType(baseName + ", " + location)
                                 ?? throw new ArgumentException($"No type {baseName} in assembly {location}", nameof(baseName));
            return Create(resourceSource);
        }

        private StringLocalizerResourcePath GetResourcePath(Type resourceSource)
        {
            if (_options.PathConfigurations.TryGetValue(resourceSource, out var mapping))
            {
                return mapping.ResourcePath;
            }

            var defaultMapping = _options.PathConfigurations.Values.FirstOrDefault(m => m.IsAssemblyDefault && m.UnderlyingType.Assembly == resourceSource.Assembly)
                                 ?? _options.PathConfigurations.Values.FirstOrDefault(m => m.IsGlobalDefault);
            if (defaultMapping != null)
            {
                return defaultMapping.ResourcePath;
            }

            if (_options.UseStrictMapping)
            {
                throw new InvalidOperationException($"No mapping for the resource type {resourceSource.FullName}!");
            }

            return Utility.GetStringLocalizerResourcePath(resourceSource);
        }
    }
}
