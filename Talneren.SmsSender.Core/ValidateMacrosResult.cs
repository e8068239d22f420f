/*
 * Collects macro columns and settings that could not be resolved; Success holds only when both
 * lists are empty. Both lists start empty rather than null.
 */
using System.Collections.Generic;

namespace Talneren.SmsSender.Core
{
	public class ValidateMacrosResult
	{
		public bool Success => NotFoundColumns.Count == 0 && NotFoundSettings.Count == 0;
		public List<string> NotFoundColumns { get; set; } = new List<string>();
		public List<string> NotFoundSettings { get; set; } = new List<string>();
	}
}
