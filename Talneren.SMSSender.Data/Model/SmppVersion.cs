/*
 * Lookup entity for SMPP versions, which SmppSMSProvider.SmppVersionId references.
 */
namespace Talneren.SMSSender.Data.Model; 
using Base;

public class SmppVersion : LookupBase { }
