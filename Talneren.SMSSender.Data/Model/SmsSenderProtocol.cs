/*
 * Lookup entity for sender protocols, which SMSMessage.SmsSenderProtocolId references.
 */
namespace Talneren.SMSSender.Data.Model;

using Base;

public class SmsSenderProtocol : LookupBase {
}
