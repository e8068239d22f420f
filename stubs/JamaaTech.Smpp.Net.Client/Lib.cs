// STAND-IN: not the JamaaTech SMPP library (NuGet does not serve it). The SMPP 3.4 field values
// that the stand-in client's properties take, written from the SMPP 3.4 specification.
namespace JamaaTech.Smpp.Net.Lib
{
    /// <summary>interface_version of bind_transceiver.</summary>
    public enum InterfaceVersion : byte
    {
        V33 = 0x33,
        V34 = 0x34
    }

    /// <summary>addr_ton, source_addr_ton and dest_addr_ton.</summary>
    public enum TypeOfNumber : byte
    {
        Unknown = 0x00,
        International = 0x01,
        National = 0x02,
        Alphanumeric = 0x05
    }

    /// <summary>addr_npi, source_addr_npi and dest_addr_npi.</summary>
    public enum NumberingPlanIndicator : byte
    {
        Unknown = 0x00,
        Isdn = 0x01
    }

    /// <summary>data_coding of submit_sm; it also chooses how the text is encoded.</summary>
    public enum DataCoding : byte
    {
        SmscDefault = 0x00,
        Ascii = 0x01,
        Latin1 = 0x03,
        Ucs2 = 0x08
    }
}
