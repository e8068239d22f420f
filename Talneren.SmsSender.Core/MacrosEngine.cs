/*
 * Finds IMacros implementations in a loaded configuration assembly by reflection and returns an
 * instance by its simple type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BPMSoft.Core;
using System.Reflection;

namespace Talneren.SmsSender.Core
{
	public class MacrosEngine
	{
		private readonly UserConnection _userConnection;
		/// <summary>
		/// Static, so one cache serves every instance. It is built with the system user connection
		/// reached from the first caller's connection.
		/// </summary>
		private static Dictionary<string, IMacros> _macroses;

		public MacrosEngine(UserConnection userConnection)
		{
			_userConnection = userConnection;
		}

		public IMacros GetMacros(string name)
		{
			// Concurrent first calls can each build their own dictionary; each is assigned only when
			// full, so no caller sees it half filled.
			if (_macroses == null)
			{
				var macroses = new Dictionary<string, IMacros>();
				var assembly = AppDomain.CurrentDomain.GetAssemblies()
					.FirstOrDefault(x => x.FullName.Contains("Terrasoft.Configuration"));

				// If no assembly matches, an empty dictionary is cached and the search is never
				// repeated.
				if (assembly != null)
				{
					var macrosTypes = assembly.GetTypes()
						.Where(type => type.GetInterfaces().Contains(typeof(IMacros)));
					foreach (var macrosType in macrosTypes)
					{
						// Types without a constructor taking that connection fail and are skipped.
						// A second type with the same simple name makes Add throw, and it is
						// skipped too.
						try
						{
							object[] parameters = { _userConnection.AppConnection.SystemUserConnection };
							IMacros item = Activator.CreateInstance(macrosType, parameters) as IMacros;
							if (item != null)
							{
								macroses.Add(macrosType.Name, item);
							}
						}
						catch (Exception)
						{
						}
					}
				}
				_macroses = macroses;
			}
			// Unknown names return null.
			return _macroses != null && _macroses.ContainsKey(name) ? _macroses[name] : null;
		}
	}
}
