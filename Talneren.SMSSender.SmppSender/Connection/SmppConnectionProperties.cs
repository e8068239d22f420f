namespace Talneren.SMSSender.SmppSender.Connection
{
    /// <summary>
    /// SMPP версия.
    /// </summary>
    public enum InterfaceVersion : uint
    {
        /// <summary>
        /// Версия 3.3.
        /// </summary>
        V33 = 0x33,

        /// <summary>
        /// Версия 3.4.
        /// </summary>
        V34 = 0x34
    };

    /// <summary>
    /// Тип нумерации.
    /// </summary>
    public enum TypeOfNumber : byte
    {
        /// <summary>
        /// Неизвестный.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Международный.
        /// </summary>
        International = 0x01,

        /// <summary>
        /// Национальный.
        /// </summary>
        National = 0x02,

        /// <summary>
        /// Сетевой.
        /// </summary>
        NetworkSpecific = 0x03,

        /// <summary>
        /// Абонентский.
        /// </summary>
        SubscriberNumber = 0x04,

        /// <summary>
        /// Буквенно-цифровой.
        /// </summary>
        Aphanumeric = 0x05,

        /// <summary>
        /// Сокращённый.
        /// </summary>
        Abbreviated = 0x06
    }

    /// <summary>
    /// Индетификатор плана нумерации.
    /// </summary>
    public enum NumberingPlanIndicator : byte
    {
        /// <summary>
        /// Неизвестный.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// ISDN.
        /// </summary>
        Isdn = 0x01,

        /// <summary>
        /// Данные.
        /// </summary>
        Data = 0x03,

        /// <summary>
        /// Telex.
        /// </summary>
        Telex = 0x04,

        /// <summary>
        /// Наземный подвижный.
        /// </summary>
        LandMobile = 0x06,

        /// <summary>
        /// Национальный.
        /// </summary>
        National = 0x08,

        /// <summary>
        /// Приватный.
        /// </summary>
        Private = 0x09,

        /// <summary>
        /// ERMES.
        /// </summary>
        Ermes = 0x0a,

        /// <summary>
        /// ИНТЕРНЕТ.
        /// </summary>
        Internet = 0x0e,

        /// <summary>
        /// WAP.
        /// </summary>
        WapClient = 0x12
    }

    /// <summary>
    /// Данные кодирования содержимого сообщения.
    /// </summary>
    public enum DataCoding : byte
    {
        /// <summary>
        /// SMSC по умолчанию.
        /// </summary>
        SmscDefault = 0x00,

        /// <summary>
        /// IA5 (CCITT T.50)/ASCII (ANSI X3.4).
        /// </summary>
        Ascii = 0x01,

        /// <summary>
        /// ISO-8859-1.
        /// </summary>
        Latin1 = 0x03,

        /// <summary>
        /// UCS2 (ISO/IEC-10646).
        /// </summary>
        Ucs2 = 0x08
    }

    /// <summary>
    /// Свойства подключения к SMPP серверу.
    /// </summary>
    public class SmppConnectionProperties
    {
        /// <summary>
        /// Создание нового экземпляра <see cref="SmppConnectionProperties"/> с установкой значений по умолчанию.
        /// </summary>
        public SmppConnectionProperties()
        {
            // MaxSpeed must be above zero, because the connection divides 1000 by it. Ten per
            // second gives a 100 ms pause between sends.
            MaxSpeed = 10;
            // Empty string by default; it is passed to the client's SystemType unchanged.
            SystemType = "";

            // The enum values are the interface_version codes of SMPP, passed to the client as is.
            Version = InterfaceVersion.V34;
            // The gaps in the NPI and TON values follow the SMPP code tables, so members must keep
            // their numeric values.
            Npi = NumberingPlanIndicator.Isdn;
            // International TON matches numbers that PreparePhoneNumber reduces to digits with a
            // leading country code.
            Ton = TypeOfNumber.International;
            // UCS2 is the default and allows non-Latin text in messages.
            Encoding = DataCoding.Ucs2;
        }

        /// <summary>
        /// Адрес SMPP сервера с которым взаимодействует устройство.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Пароль устройства.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Порт SMPP сервера.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Идентификатор устройства.
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// Тип системы для SMPP сервера.
        /// </summary>
        public string SystemType { get; set; }

        /// <summary>
        /// Ограничение на максимальное количество запросов на отправку СМС сообщения в секунду.
        /// </summary>
        public int MaxSpeed { get; set; }

        /// <summary>
        /// SMPP версия.
        /// </summary>
        public InterfaceVersion Version { get; set; }

        /// <summary>
        /// Индетификатор плана нумерации.
        /// </summary>
        public NumberingPlanIndicator Npi { get; set; }

        /// <summary>
        /// Тип нумерации.
        /// </summary>
        public TypeOfNumber Ton { get; set; }

        /// <summary>
        /// Данные кодирования содержимого сообщений.
        /// </summary>
        public DataCoding Encoding { get; set; }
    }
}
