/*
 * Checks a template against the given schema names and reports what cannot be resolved: field
 * macros naming columns a schema lacks, [#...#] macros without a known schema prefix, and [$Name$]
 * settings that do not exist. The findings come back together in one ValidateMacrosResult.
 */
using System.Collections.Generic;
using System.Linq;
using BPMSoft.Core;
using BPMSoft.Core.Configuration;
using BPMSoft.Core.Entities;
using Talneren.SmsSender.Core;

namespace Talneren.SmsSender.Core
{
	public class BpmMacrosValidator
	{
		private readonly UserConnection _userConnection;

		public BpmMacrosValidator(UserConnection userConnection)
		{
			_userConnection = userConnection;
		}
		public ValidateMacrosResult ValidateMacros(List<string> schemaNames, string template)
		{
			return new ValidateMacrosResult
			{
				NotFoundColumns = GetNotFoundColumns(schemaNames, template),
				NotFoundSettings = GetNotFoundSettings(template)
			};
		}

		private List<string> GetNotFoundColumns(List<string> schemaNames, string template)
		{
			var result = new List<string>();
			result.AddRange(GetNotFoundColumnsBySchemaNames(schemaNames, template));
			result.AddRange(GetNotFoundSchemas(schemaNames, template));
			return result;
		}

		private List<string> GetNotFoundSettings(string template)
		{
			var result = new List<string>();
			foreach (string macros in BpmMacrosFinder.FindMacros(template, "\\[\\$(.+?)\\$\\]"))
			{
				object value;
				var isSysSettingFound =
					SysSettings.TryGetValue(_userConnection, macros, out value);
				if (!isSysSettingFound)
				{
					result.Add(macros);
				}
			}
			return result;
		}

		private List<string> GetNotFoundSchemas(List<string> schemas, string template)
		{
			var result = new List<string>();
			// The pattern skips macros starting with @, so method macros are never reported; an
			// empty [##] is reported only when no other macro matched.
			string[] checkedMacroses = BpmMacrosFinder.FindMacros(template, "\\[#([^@].+?)#\\]").ToArray();
			if (checkedMacroses.Length == 0 && template.Contains("[##]"))
			{
				result.Add("[##]");
			}

			foreach (string checkedMacros in checkedMacroses)
			{
				string[] splitted = checkedMacros.Split('.');
				// Only the text before the first dot is checked. With schemas [Contact], Lead.Name
				// is reported while Contact.Anything passes here, since its column is checked
				// separately. A macro with no dot is always reported.
				if (splitted.Length > 1)
				{
					string schema = splitted[0];
					if (!schemas.Contains(schema))
					{
						result.Add(checkedMacros);
					}
				}
				else
				{
					result.Add(checkedMacros);
				}
			}
			return result;
		}

		private List<string> GetNotFoundColumnsBySchemaName(string schemaName, string template)
		{
			ISet<string> present =
				BpmMacrosFinder.FindMacros(template, "\\[#" + schemaName + ".(.+?)#\\]");
			var notFoundMacroses = new List<string>();
			EntitySchema schema =_userConnection.EntitySchemaManager.GetInstanceByName(schemaName);

			foreach (string macros in present)
			{
				EntitySchemaColumn column;
				// A path that makes the column lookup throw counts as not found, just like a null
				// result.
				try
				{
					column = schema.FindSchemaColumnByPath(macros);
				}
				catch (System.Exception)
				{
					column = null;
				}

				if (column == null)
				{
					notFoundMacroses.Add(macros);
				}
			}

			return notFoundMacroses;
		}

		private List<string> GetNotFoundColumnsBySchemaNames(List<string> schemaNames, string template)
		{
			var list = new List<string>();
			foreach (string schemaName in schemaNames)
			{
				list.AddRange(GetNotFoundColumnsBySchemaName(schemaName, template));
			}
			return list;
		}
	}
}
