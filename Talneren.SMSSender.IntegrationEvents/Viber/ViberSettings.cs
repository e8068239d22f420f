using System;

namespace Talneren.SMSSender.IntegrationEvents.Viber
{
    /// <summary>
    /// How a bulk is sent over Viber, and the account it is sent from.
    /// </summary>
    public class ViberSettings
    {
        public string ButtonText { get; set; }
        public string ButtonUrl { get; set; }
        public ViberAuthData AuthData { get; set; }
        public string ImageUrl { get; set; }
    }

    public class ViberAuthData
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
    }
}
