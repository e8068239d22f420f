/*
 * Lookup entity for SMPP NPI values, which SmppSMSProvider.SmppNPIId references.
 */
namespace Talneren.SMSSender.Data.Model; 
using Base;

public class SmppNPI : LookupBase {}
