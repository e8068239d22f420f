/*
 * Encoding lookup that adds SingleSmsLength and ManySmsLength values for each encoding.
 */
namespace Talneren.SMSSender.Data.Model;
using Base;

public class SmsEncoding : LookupBase {
	public int ManySmsLength { get; set; }
	public int SingleSmsLength { get; set; }
}
