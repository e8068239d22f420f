/*
 * Describes a list of named providers, each with a login and password, as a plain settable data
 * shape.
 */
using System.Collections.Generic;

namespace Talneren.SMSSender.Domain
{
    public class Providers
    {
        public List<Provider> providers { get; set; }

        public class Provider
        {
            public string Name { get; set; }
            public string Login { get; set; }
            public string Password { get; set; }
        }
    }
}
