/*
 * Maps EPSG codes to Esri WKT strings, loaded once from two embedded text resources. Load reads
 * the primary resource first, where a repeated code replaces the earlier line, then the fallback
 * resource, which only adds codes still missing. Find returns null for other authorities,
 * non-positive codes or unlisted codes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace DotSpatial.Projections
{
    /// <summary>EPSG to Esri WKT overrides read from embedded resources.</summary>
    internal static class EsriWktCatalog
    {
        /// <summary>
        /// The true argument makes Load run once, even under concurrent first calls.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<int, string>> Entries = new Lazy<IReadOnlyDictionary<int, string>>(Load, true);

        internal static string Find(string authority, int authorityCode)
        {
            if (!string.Equals(authority, "EPSG", StringComparison.OrdinalIgnoreCase) || authorityCode <= 0) return null;
            return !Entries.Value.TryGetValue(authorityCode, out string wkt) ? null : wkt;
        }

        private static IReadOnlyDictionary<int, string> Load()
        {
            var result = new Dictionary<int, string>();
            Assembly assembly = typeof(EsriWktCatalog).GetTypeInfo().Assembly;
            ReadResource(assembly, "DotSpatial.Projections.AuthorityCodes.esri_epsg.wkt", result, true);
            ReadResource(assembly, "DotSpatial.Projections.AuthorityCodes.epsgio_esri_fallback.wkt", result, false);
            return result;
        }

        private static void ReadResource(Assembly assembly, string resourceName, IDictionary<int, string> entries, bool replace)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                // A missing resource is skipped, so the map may end up empty.
                if (stream == null) return;
                using (var reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length == 0 || line[0] == '#') continue;
                        int split = line.IndexOf(',');
                        // Splitting at the first comma keeps commas inside the WKT; "4326,abc"
                        // gives key 4326 and value "abc", while ",abc" or "4326," is skipped.
                        if (split <= 0 || split == line.Length - 1) continue;
                        // NumberStyles.None rejects signs and spaces, so " 4326" is skipped.
                        if (!int.TryParse(line.Substring(0, split), NumberStyles.None, CultureInfo.InvariantCulture, out int code)) continue;
                        if (replace || !entries.ContainsKey(code)) entries[code] = line.Substring(split + 1);
                    }
                }
            }
        }
    }
}
