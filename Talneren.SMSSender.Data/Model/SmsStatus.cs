/*
 * Lookup entity for message statuses, which SMSMessage.SmsStatusId references.
 */
namespace Talneren.SMSSender.Data.Model;

using Base;
public class SmsStatus : LookupBase {
}
