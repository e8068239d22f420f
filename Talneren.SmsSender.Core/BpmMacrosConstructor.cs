/*
 * Fills an SMS template once for each record of one entity schema. It handles three kinds of
 * placeholder: [#Schema.Column#] fields read from the record, [$Name$] system settings resolved
 * once for all records, and [#@Invoke.Name(param)#] values that MacrosEngine's IMacros objects
 * compute from the record id. ConstructTextFromTemplate finds the macros, substitutes settings and
 * loads the needed columns in batches. GetTextWoFieldsMacroses then fills fields, runs method
 * macros and strips leftover [#...#] placeholders, mapping each record id to its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BPMSoft.Core;
using BPMSoft.Core.Configuration;
using BPMSoft.Core.DB;
using BPMSoft.Core.Entities;

namespace Talneren.SmsSender.Core
{
	public class BpmMacrosConstructor
	{
		private readonly UserConnection _userConnection;
		private readonly MacrosEngine _macrosEngine;

		public BpmMacrosConstructor(UserConnection userConnection, MacrosEngine macrosEngine)
		{
			_userConnection = userConnection;
			_macrosEngine = macrosEngine;
		}

		/// <summary>
		/// Removes every remaining [#...#], such as method macros left unresolved or field macros
		/// of other schemas. It must run after AddMacrosMethodsResult, because their placeholders
		/// share this form.
		/// </summary>
		private string DeleteUnUsedMacros(string text)
		{
			foreach (string macros in BpmMacrosFinder.FindMacros(text, "\\[#(.+?)#\\]"))
			{
				text = text.Replace("[#" + macros + "#]", "");
			}

			return text;
		}

		/// <summary>
		/// A field macro becomes the column value, or a single space when the value is null or the
		/// macro has no mapped column, in which case the dictionary lookup throws and the catch
		/// handles it. A duplicated record id keeps its first text.
		/// </summary>
		private IDictionary<Guid, string> GetTextWoFieldsMacroses(
			string schemaName, string text,
			ISet<string> macroses,
			Dictionary<string, string> columnNames,
			List<Entity> entities)
		{
			var batchParsed = new Dictionary<Guid, string>();
			string whiteSpace = " ";
			// With no record ids no batch is queried and the map stays empty; so do the results.
			columnNames.TryGetValue("Id", out string idName);

			foreach (Entity entity in entities)
			{
				Guid id = entity.GetTypedColumnValue<Guid>(idName);
				string parsed = text;

				foreach (string macros in macroses)
				{
					string value;

					try
					{
						string columnName = columnNames[macros];
						value = (entity.GetColumnValue(columnName) ?? whiteSpace).ToString();
					}
					catch
					{
						value = whiteSpace;
					}

					parsed = parsed.Replace("[#" + schemaName + "." + macros + "#]", value);
				}

				parsed = AddMacrosMethodsResult(parsed, id);
				parsed = DeleteUnUsedMacros(parsed);
				if (!batchParsed.ContainsKey(id))
				{
					batchParsed.Add(id, parsed);
				}
			}

			return batchParsed;
		}

		/// <summary>
		/// Example: the method name Age(5) splits into the name Age and the parameter 5, while Age
		/// alone gets an empty parameter. Names unknown to MacrosEngine, and macros that throw,
		/// leave their placeholder untouched.
		/// </summary>
		private string AddMacrosMethodsResult(string parsed, Guid id)
		{
			foreach (string methodName in GetMacrosMethods(parsed))
			{
				string[] splitted = methodName.Split('(');
				string name = splitted[0];
				string param = splitted.Length > 1 ?
					splitted[1].Split(')')[0] :
					"";
				IMacros macros = _macrosEngine.GetMacros(name);

				if (macros == null) continue;
				try
				{
					string value = macros.GetMacrosValue(id, param);
					parsed = parsed.Replace("[#@Invoke." + methodName + "#]", value);
				}
				catch (Exception)
				{
				}
			}

			return parsed;
		}

		private static ISet<string> GetMacrosMethods(string parsed)
		{
			return BpmMacrosFinder.FindMacros(parsed, "\\[#@Invoke.(.+?)#\\]");
		}

		/// <summary>
		/// Each [$Name$] becomes the setting's value as text, or a single space when no such
		/// setting is found.
		/// </summary>
		private string GetTextWoSysSettingMacroses(string text, ISet<string> macroses)
		{
			foreach (string macros in macroses)
			{
				string whiteSpace = " ";
				object value;
				var isSysSettingFound =
					SysSettings.TryGetValue(_userConnection, macros, out value);

				if (isSysSettingFound)
					whiteSpace = value.ToString();
				text = text.Replace("[$" + macros + "$]", whiteSpace);
			}
			return text;
		}

		public IDictionary<Guid, string> ConstructTextFromTemplate
			(string schemaName, string template, Guid[] recordIds)
		{
			// With schemaName Contact, [#Contact.Name#] yields Name; macros of other schemas are
			// not collected.
			ISet<string> existedMacroses =
				BpmMacrosFinder.FindMacros(template, "\\[#" + schemaName + ".(.+?)#\\]");
			ISet<string> existedSysSettingsMacroses =
				BpmMacrosFinder.FindMacros(template, "\\[\\$(.+?)\\$\\]");

			// With no field or setting macros, no query runs and each distinct id gets the
			// template, with any method macros resolved. DeleteUnUsedMacros is not called on this
			// path, so unresolved placeholders remain.
			if (existedMacroses.Count == 0 && existedSysSettingsMacroses.Count == 0)
			{
				var res = new Dictionary<Guid, string>();
				if (GetMacrosMethods(template).Count != 0)
				{
					foreach (Guid recordId in recordIds)
					{
						if (!res.ContainsKey(recordId))
						{
							res.Add(recordId, AddMacrosMethodsResult(template, recordId));
						}
					}
				}
				else
				{
					foreach (Guid recordId in recordIds)
					{
						if (!res.ContainsKey(recordId))
						{
							res.Add(recordId, template);
						}
					}
				}
				return res;
			}

			string result = template;
			if (existedSysSettingsMacroses.Count != 0)
			{
				result = GetTextWoSysSettingMacroses(result, existedSysSettingsMacroses);
			}

			var entities = new List<Entity>();
			EntitySchemaManager schemaManager = _userConnection.EntitySchemaManager;

			// Ids are queried 2000 at a time: 4001 ids give 4001/2000+1 = 3 batches (2000, 2000
			// and 1), while 4000 ids end on an empty third batch that breaks the loop.
			var step = 2000;
			int iterations = recordIds.Count()/step + 1;
			var columnNames = new Dictionary<string, string>();
			for (int j = 0; j < iterations; j++)
			{
				List<Guid> currentIdsBatch = recordIds.Skip(step*j).Take(step).ToList();

				if (!currentIdsBatch.Any())
				{
					break;
				}

				var query = new EntitySchemaQuery(schemaManager, schemaName)
				{
					UseAdminRights = false
				};

				EntitySchema schema = schemaManager.GetInstanceByName(schemaName);

				// The map is rebuilt each batch, starting with the primary column, and skips
				// macros missing from the schema, which later become a space. Only the last
				// batch's map is passed on, and every batch builds the same one.
				columnNames = new Dictionary<string, string>
				{
					[schema.PrimaryColumn.Name] = query.AddColumn(schema.PrimaryColumn.Name).Name
				};

				foreach (string macros in existedMacroses)
				{
					if (columnNames.ContainsKey(macros))
					{
						continue;
					}
					if (schema.FindSchemaColumnByPath(macros) == null)
					{
						continue;
					}
					string columnName = query.AddColumn(macros).Name;
					columnNames.Add(macros, columnName);
				}

				query.Filters.Add(query.CreateFilterWithParameters
					(FilterComparisonType.Equal, "Id",
						currentIdsBatch.Select(g => g.ToString()), false));

				EntityCollection batch = query.GetEntityCollection(_userConnection);
				entities.AddRange(batch);
			}

			return GetTextWoFieldsMacroses(schemaName, result, existedMacroses, columnNames, entities);
		}
	}
}
