/*
 * Helpers that derive assembly paths, default resource names, XLIFF file names and lookup keys for
 * the options and mapping types.
 */
using System;
using System.Reflection;
using _calvoNor.Localization;
using System.Collections.Generic;
using System.IO;

namespace _calvoNor
{
    internal static class Utility
    {
        internal static string? GetAssemblyPath(Assembly assembly)
        {
            // Location is empty for assemblies loaded from bytes or bundled into a single file;
            // null then signals that there is no path.
            if (!string.IsNullOrEmpty(assembly.Location))
            {
                return Path.GetFullPath(assembly.Location);
            }

            return null;
        }

        internal static StringLocalizerResourcePath GetStringLocalizerResourcePath(Type type)
        {
            // Prefers the assembly's simple name, then its file name without extension; a null
            // path makes GetFileNameWithoutExtension return null, which reaches the throw.
            var assemblyName = type.Assembly.GetName().Name
                               ?? Path.GetFileNameWithoutExtension(GetAssemblyPath(type.Assembly))
                               ?? throw new ArgumentException($"No assembly of type:{type}", nameof(type));
            // Example: Acme.Text.Labels gives ACME/TEXT/LABELS.RESX; a nested type keeps its '+'
            // separator.
            var resxName = (type.FullName ?? throw new ArgumentException($"No FullName of type:{type}", nameof(type)))
                .Replace('.', '/').ToUpper() + ".RESX";
            return new StringLocalizerResourcePath(assemblyName, resxName);
        }

        internal static string GetXliffFileName(string xliffBaseName, string extension, string cultureName)
        {
            // Base "Strings", extension ".xlf" and culture "fr-FR" give Strings.fr-FR.xlf; an
            // empty culture gives Strings.xlf.
            if (!string.IsNullOrEmpty(cultureName))
            {
                return xliffBaseName + "." + cultureName + extension;
            }

            return xliffBaseName + extension;
        }

        internal static string GetResxDataKey(string xliffFileName, string resxName)
        {
            // Joins file and resx name into one key, for example a.xlf|X.RESX.
            return xliffFileName + "|" + resxName;
        }

        /// <summary>
        /// Leaves an existing key's value unchanged and returns false; otherwise it adds the pair
        /// and returns true.
        /// </summary>
        internal static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
            where TKey : notnull
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary[key] = value;
            return true;
        }
    }
}
