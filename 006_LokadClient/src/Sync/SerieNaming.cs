using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Api;
using Lokad.Rules;

namespace Lokad.Client.Sync
{
	public static class SerieNaming
	{
        /// <summary>Simplified version of the hash suitable for loading
        /// up serialization names</summary>
		static int GetHashCode(params char[] args)
		{
			unchecked
			{
				int hash = 0;
				foreach (var arg in args)
					hash = (hash*397) ^ arg.GetHashCode();
				return hash;
			}
		}

		static int Hash(string name)
		{
			// Lower-casing first means "ABC" and "abc" hash alike.
			return GetHashCode(name.ToLowerInvariant().ToCharArray());
		}

        /// <summary>Creates a unique serie key from the given name that doesn't
        /// present in the specified collection</summary>
        /// <param name="reservedNames">List of reserved values</param>
        /// <param name="originalName">Base for unique name generation</param>
        /// <returns>new unique serie name/identifier</returns>
        public static string GetUnique(ICollection<string> reservedNames, string originalName)
        {
            // Only the first 16 chars are kept, but the hash is taken from the full name, so long
            // names that share a start still differ.
            var name = originalName.Length <= 16
                           ? originalName
                           : originalName.Substring(0, 16);

            if (name.IndexOfAny(ApiRules.IllegalCharacters) >= 0)
            {
                foreach (var c in ApiRules.IllegalCharacters)
                {
                    name = name.Replace(c, '_');
                }
            }

            // Shape is name_HHHHHHHH_n, for example "Sales_1A2B3C4D_0".
            var baseName = name + '_' + Hash(originalName).ToString("X8");
			
			// Counts up from 0 until the key is free, then reserves it, so repeated calls on one
			// collection never return a duplicate.
			var suffix = 0;
			while (reservedNames.Contains(baseName + '_' + suffix)) suffix += 1;

			var uniqueName = baseName + '_' + suffix;
			reservedNames.Add(uniqueName);
			return uniqueName;
        }
	}
}
