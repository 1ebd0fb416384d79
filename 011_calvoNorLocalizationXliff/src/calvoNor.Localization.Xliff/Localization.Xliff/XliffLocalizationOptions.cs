/*
 * Holds the settings for XLIFF string localization and a per-type table saying where each
 * localized type's strings live. A static constructor works out, once per process, the directory
 * this library's assembly was loaded from, falling back to the application base directory, and
 * uses it as the default application root. AddMapping fills the table and defaults the XLIFF base
 * name to the calling assembly's full path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using _calvoNor;
using _calvoNor.Localization;
using Microsoft.Extensions.Localization;

namespace _calvoNor.Localization.Xliff
{
    public class XliffLocalizationOptions
    {
        private static readonly string ThisDllHomeDir;

        /// <summary>
        /// Runs once, before the type is first used; if it throws, every later use of the type
        /// fails with TypeInitializationException.
        /// </summary>
        static XliffLocalizationOptions()
        {
            var curAsmLocation = Utility.GetAssemblyPath(Assembly.GetExecutingAssembly());
            if (String.IsNullOrEmpty(curAsmLocation))
            {
                // An empty location means there is no file path, so the base directory is used
                // instead; trimming the trailing separator gives both branches the same form.
                ThisDllHomeDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            }
            else
            {
                ThisDllHomeDir = Path.GetDirectoryName(curAsmLocation)?.TrimEnd(Path.DirectorySeparatorChar) ?? String.Empty;
            }

            if (String.IsNullOrEmpty(ThisDllHomeDir))
            {
                throw new InvalidOperationException(
                    "Empty result calling Assembly.GetExecutingAssembly().Location. This might happen because of 'Single File' deployment mode.");
            }
        }

        public string XliffResourcesRelPath { get; set; } = String.Empty;
        public string ApplicationRoot { get; set; } = ThisDllHomeDir;
        public bool UseSourceIfNeedsReviewTranslation { get; set; }
        public bool UseStrictMapping { get; set; }

        internal Dictionary<Type, StringLocalizerMappingElement> PathConfigurations { get; } = new();

        public void AddMapping(Type underlyingType, string? originalResxName, string? xliffBaseName = null,
            bool isAssemblyDefault = false, bool isGlobalDefault = false)
        {
            var stringLocalizerType = typeof(IStringLocalizer<>).MakeGenericType(underlyingType);
            // GetCallingAssembly reports the assembly whose code called AddMapping, so the default
            // base name is that caller's path, not this library's.
            var callingAssemblyLocation = Utility.GetAssemblyPath(Assembly.GetCallingAssembly());

            if (String.IsNullOrEmpty(xliffBaseName))
            {
                xliffBaseName = callingAssemblyLocation;
            }

            if (String.IsNullOrEmpty(xliffBaseName))
            {
                throw new ArgumentException("xliffBaseName must have value", nameof(xliffBaseName));
            }

            // Only the first mapping for a type is kept; a later call for the same type is ignored
            // without error.
            PathConfigurations.TryAdd(underlyingType,
                new StringLocalizerMappingElement(stringLocalizerType, xliffBaseName, originalResxName, isAssemblyDefault, isGlobalDefault));
        }
    }
}
