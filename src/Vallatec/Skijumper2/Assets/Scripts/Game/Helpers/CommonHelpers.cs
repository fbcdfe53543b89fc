using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Helpers
{
    /// <summary>
    /// Conversions for values kept in PlayerPrefs, and the content hash the entities use as their checksum.
    /// </summary>
    public static class CommonHelpers
    {
        /// <summary>
        /// Reads what ObjectToStr wrote (a comma list of ints); throws on an empty or unreadable string.
        /// </summary>
        public static object StrToObject<T>(string s)
        {
            if (typeof(T) != typeof(List<int>) || string.IsNullOrEmpty(s))
            {
                throw new FormatException("Not a stored " + typeof(T).Name + ": '" + s + "'");
            }
            return s.Split(',').Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToList();
        }

        public static string ObjectToStr(object o)
        {
            return string.Join(",", ((IEnumerable<int>)o).Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Parses Color.ToString() output, "RGBA(1.000, 0.000, 0.000, 1.000)"; throws on anything else.
        /// </summary>
        public static Color StrToColor(this string s)
        {
            string inner = s.Trim();
            if (!inner.StartsWith("RGBA(") || !inner.EndsWith(")"))
            {
                throw new FormatException("Not a colour: '" + s + "'");
            }
            inner = inner.Substring(5, inner.Length - 6);
            // Split at ", " so that a comma-decimal culture's "1,000, 0,000, ..." reads back too.
            string[] parts = inner.Split(new[] { ", " }, StringSplitOptions.None);
            if (parts.Length != 4)
            {
                throw new FormatException("Not a colour: '" + s + "'");
            }
            float[] v = parts.Select(p => float.Parse(p.Trim().Replace(',', '.'), CultureInfo.InvariantCulture)).ToArray();
            return new Color(v[0], v[1], v[2], v[3]);
        }

        /// <summary>
        /// FNV-1a over the invariant text of the values: the same number in every run, unlike string.GetHashCode.
        /// </summary>
        public static int StableHash(params object[] values)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (object value in values)
                {
                    foreach (char c in Convert.ToString(value, CultureInfo.InvariantCulture) + "|")
                    {
                        hash = (hash ^ c) * 16777619;
                    }
                }
                return (int)hash;
            }
        }
    }
}
