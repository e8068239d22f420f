/*
 * Entity for protocol lookup rows; it adds nothing to LookupBase.
 */
using Talneren.SMSSender.Data.Base;


namespace Talneren.SMSSender.Data.Model
{
    public class SmsSenderProtocols:LookupBase
    {
        public SmsSenderProtocols():base()
        {
        }
    }
}
