/*
 * Returns the distinct first-group captures of a regex over a text, so a macro repeated in the
 * template appears once.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Talneren.SmsSender.Core
{
	public class BpmMacrosFinder
	{
		public static ISet<string> FindMacros(string text, string regexMask)
		{
			var macroses = new HashSet<string>();
			foreach (Match match in Regex.Matches(text, regexMask))
			{
				macroses.Add(match.Groups[1].Value);
			}
			return macroses;
		}
	}
}
