/*
 * Finds the first GUID-shaped substring (8-4-4-4-12 hex digits, either case) in a text and returns
 * it lowercased.
 */
using System;
using System.Text.RegularExpressions;

namespace BravoNor.Core.Utilities
{
    public class CardGuidRecognizer
    {
        private const string GUID_PATTERN = "[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}";

        public bool ContainsGuid(string text)
        {
            return Regex.IsMatch(text, GUID_PATTERN, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The pattern is unanchored, so "x 0A1B2C3D-0000-0000-0000-00000000000F y" yields
        /// "0a1b2c3d-0000-0000-0000-00000000000f". Throws ArgumentException when nothing matches.
        /// </summary>
        public string GetGuid(string text)
        {
            var match = Regex.Match(text, GUID_PATTERN, RegexOptions.IgnoreCase);
            if (string.IsNullOrEmpty(match.Value))
            {
                throw new ArgumentException("text does not contain a guid.");
            }
            return match.Value.ToLowerInvariant();
        }
    }
}
