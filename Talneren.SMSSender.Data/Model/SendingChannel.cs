/*
 * Lookup entity for sending channels. It adds nothing to LookupBase.
 */
namespace Talneren.SMSSender.Data.Model; 

using Base;

public class SendingChannel : LookupBase {
}
