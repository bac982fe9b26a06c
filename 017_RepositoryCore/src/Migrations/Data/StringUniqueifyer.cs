/*
 * Returns strings that are unique among all results handed out so far, adding or raising a numeric
 * suffix on repeats.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Repository.Core.Migrations.Data
{
    public class StringUniqueifyer
    {
        private readonly HashSet<string> _existingStrings = new HashSet<string>();

        private readonly Regex _regexr = new Regex(@"_\d+$");

        public string Uniqueify(string inputString)
        {
            var result = inputString;

            // Only a repeat of an earlier result is changed. Once "a" has been seen, a second "a"
            // becomes "a_1", and a repeated "a_1" drops its suffix and becomes "a_2", or a higher
            // number if that is taken.
            if (_existingStrings.Contains(inputString))
            {
                var suffix = 0;
                var match = _regexr.Match(inputString);
                if (match.Success)
                {
                    suffix = int.Parse(match.ToString().TrimStart('_'));
                    result = inputString.Substring(0, inputString.LastIndexOf('_'));
                }

                result += "_";
                while (_existingStrings.Contains(result + (++suffix).AsInvariant())) ;
                result += suffix.AsInvariant();
            }

            _existingStrings.Add(result);
            return result;
        }
    }
}
