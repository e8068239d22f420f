/*
 * Attribute that tags a type or member with the provider name given to its constructor.
 */
using System;

namespace Talneren.SMSSender.Application
{
    public class SmsProviderAttribute : Attribute
    {
        public SmsProviderAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
