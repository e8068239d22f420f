/*
 * Finds macro implementations by the short name of their type. On the first lookup it scans the
 * loaded assembly whose full name contains Terrasoft.Configuration, builds every type implementing
 * IMacros with the system user connection of this engine's connection, and stores them in a static
 * dictionary that all engines share. Later lookups only read that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Talneren.Sender.Macros
{
    public class MacrosEngine
    {

        private readonly BPMSoft.Core.UserConnection _userConnection;
        /// <summary>
        /// Keyed by type Name without namespace; a second type with the same name makes Add throw,
        /// is caught, and the first stays.
        /// </summary>
        private static Dictionary<string, IMacros> _macroses;
        public MacrosEngine(BPMSoft.Core.UserConnection userConnection)
        {
            _userConnection = userConnection;
        }
        public IMacros GetMacros(string name)
        {
            if (_macroses == null)
            {
                var macroses = new Dictionary<string, IMacros>();
                // The cache is static, so the first call fills it for every instance. Each call
                // fills a dictionary of its own and shares it only when full, so concurrent first
                // calls never see it half filled.
                var callingAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.Contains("Terrasoft.Configuration"));
                // Without that assembly an empty dictionary is cached, so every later lookup
                // returns null.
                if (callingAssembly != null)
                {
                    foreach (var macrosType in callingAssembly.GetTypes().Where(type => type.GetInterfaces().Contains(typeof(IMacros))))
                    {
                        try
                        {
                            // Types lacking a one-argument constructor that accepts this value
                            // throw here and are skipped.
                            object[] constructorParams = new object[1];
                            constructorParams[0] = _userConnection.AppConnection.SystemUserConnection;
                            IMacros macros = Activator.CreateInstance(macrosType, constructorParams) as IMacros;
                            if (macros != null)
                            {
                                macroses.Add(macrosType.Name, macros);
                            }

                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                _macroses = macroses;
            }

            // Exact, case-sensitive match; unknown names give null.
            if (_macroses != null && _macroses.ContainsKey(name))
            {
                return _macroses[name];
            }

            return null;
        }
    }
}
