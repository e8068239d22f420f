/*
 * Lookup entity for SMPP TON values, which SmppSMSProvider.SmppTONId references.
 */
namespace Talneren.SMSSender.Data.Model; 
using Base;

public class SmppTON : LookupBase {}
