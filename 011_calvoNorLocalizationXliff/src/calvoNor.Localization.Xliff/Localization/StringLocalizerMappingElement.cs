/*
 * Checks that a type is built from IStringLocalizer<>, takes its type argument T, and pairs T with
 * the resource path for its strings and two default flags. A null or empty base name and a null or
 * empty resx name are each replaced, independently, by the value Utility derives from T.
 */
using System;
using System.Reflection;
using _calvoNor;
using Microsoft.Extensions.Localization;

namespace _calvoNor.Localization
{
    public class StringLocalizerMappingElement
    {
        public Type StringLocalizerType { get; }
        public Type UnderlyingType { get; }

        public StringLocalizerResourcePath ResourcePath { get; }
        public bool IsAssemblyDefault { get; }
        public bool IsGlobalDefault { get; }

        public StringLocalizerMappingElement(Type stringLocalizerType, string? xliffBaseName, string? originalResxName,
            bool isAssemblyDefault, bool isGlobalDefault)
        {
            StringLocalizerType = stringLocalizerType ?? throw new ArgumentNullException(nameof(stringLocalizerType));
            // Rejects a non-generic type or any generic type built from another definition.
            if (!stringLocalizerType.IsGenericType || stringLocalizerType.GetGenericTypeDefinition() != typeof(IStringLocalizer<>))
            {
                throw new ArgumentException("'stringLocalizerType' must be a 'typeof(IStringLocalizer<T>)'");
            }

            UnderlyingType = stringLocalizerType.GetGenericArguments()[0]
                             ?? throw new ArgumentException("'stringLocalizerType' must be a 'typeof(IStringLocalizer<T>)'");
            // Computed before checking whether either name is missing; for T = Foo.Bar in assembly
            // Foo, it yields Foo and FOO/BAR.RESX.
            var rp = Utility.GetStringLocalizerResourcePath(UnderlyingType);

            // A supplied base name is kept even when the resx name falls back, and the reverse
            // also holds.
            if (xliffBaseName == null || String.IsNullOrEmpty(xliffBaseName))
            {
                xliffBaseName = rp.XliffBaseName;
            }

            if (originalResxName == null || String.IsNullOrEmpty(originalResxName))
            {
                originalResxName = rp.OriginalResxName;
            }

            ResourcePath = new StringLocalizerResourcePath(xliffBaseName, originalResxName);
            IsAssemblyDefault = isAssemblyDefault;
            IsGlobalDefault = isGlobalDefault;
        }
    }
}
