// STAND-IN: not the JamaaTech SMPP library, which NuGet does not serve. A small SMPP 3.4 client
// over TCP with only the members that the SMS sender's SmppConnection uses, written from the
// SMPP 3.4 specification: bind_transceiver on Start and again after every drop, enquire_link as
// keep-alive, submit_sm for each message, deliver_sm receipts raised as MessageDelivered.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using JamaaTech.Smpp.Net.Lib;

namespace JamaaTech.Smpp.Net.Client
{
    public enum SmppConnectionState
    {
        Closed,
        Connecting,
        Connected
    }

    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(SmppConnectionState currentState, int reconnectInteval)
        {
            CurrentState = currentState;
            ReconnectInteval = reconnectInteval;
        }

        public SmppConnectionState CurrentState { get; }

        /// <summary>
        /// Milliseconds the client waits after a close before it binds again; a handler may change it.
        /// </summary>
        public int ReconnectInteval { get; set; }
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(ShortMessage shortMessage)
        {
            ShortMessage = shortMessage;
        }

        public ShortMessage ShortMessage { get; }
    }

    public class ShortMessage
    {
        public string SourceAddress { get; set; }
        public string DestinationAddress { get; set; }
        public bool RegisterDeliveryNotification { get; set; }
        public string UserMessageReference { get; set; }
        public bool SubmitUserMessageReference { get; set; }

        /// <summary>
        /// The SMSC's message id: from submit_sm_resp on a sent message, from the receipt on a delivered one.
        /// </summary>
        public string ReceiptedMessageId { get; set; }
    }

    public class TextMessage : ShortMessage
    {
        public string Text { get; set; }
    }

    public class SmppClientProperties
    {
        public string SystemID { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string SystemType { get; set; }
        public string DefaultServiceType { get; set; }
        public InterfaceVersion InterfaceVersion { get; set; } = InterfaceVersion.V34;
        public TypeOfNumber AddressTon { get; set; }
        public NumberingPlanIndicator AddressNpi { get; set; }
        public DataCoding DefaultEncoding { get; set; }
    }

    public class SmppClient : IDisposable
    {
        private const uint Response = 0x80000000, GenericNack = 0x80000000, SubmitSm = 0x04, DeliverSm = 0x05,
            Unbind = 0x06, BindTransceiver = 0x09, EnquireLink = 0x15;
        private const int ResponseTimeout = 10000;
        private static readonly byte[] NoBody = new byte[0];

        private readonly ConcurrentDictionary<uint, TaskCompletionSource<Pdu>> _pending = new ConcurrentDictionary<uint, TaskCompletionSource<Pdu>>();
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly object _writeLock = new object();
        private TcpClient _tcpClient;
        private NetworkStream _stream;
        private int _sequence;

        public SmppClientProperties Properties { get; } = new SmppClientProperties();
        public int AutoReconnectDelay { get; set; } = 10000;
        public int KeepAliveInterval { get; set; } = 30000;
        public SmppConnectionState ConnectionState { get; private set; } = SmppConnectionState.Closed;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<MessageEventArgs> MessageSent;
        public event EventHandler<MessageEventArgs> MessageDelivered;

        /// <summary>
        /// Binds in the background and keeps binding again after each drop until Dispose.
        /// </summary>
        public void Start()
        {
            Task.Run(RunAsync);
        }

        private async Task RunAsync()
        {
            while (!_stop.IsCancellationRequested)
            {
                try
                {
                    ChangeState(SmppConnectionState.Connecting);
                    _tcpClient = new TcpClient();
                    await _tcpClient.ConnectAsync(Properties.Host, Properties.Port, _stop.Token);
                    _stream = _tcpClient.GetStream();
                    var reading = ReadAsync(_stream);

                    var bind = new PduWriter().CString(Properties.SystemID).CString(Properties.Password)
                        .CString(Properties.SystemType).Byte((byte)Properties.InterfaceVersion)
                        .Byte((byte)Properties.AddressTon).Byte((byte)Properties.AddressNpi).CString("");
                    var answer = Request(BindTransceiver, bind.ToArray());
                    if (answer.Status != 0)
                        throw new InvalidOperationException($"bind_transceiver refused, command_status 0x{answer.Status:x8}");

                    ChangeState(SmppConnectionState.Connected);
                    using (new Timer(_ => KeepAlive(), null, KeepAliveInterval, KeepAliveInterval))
                    {
                        await reading;
                    }
                }
                catch (Exception)
                {
                    // A refused connect or bind, or a dropped link: all end in Closed below.
                }

                Drop();
                if (_stop.IsCancellationRequested)
                    break;

                try
                {
                    await Task.Delay(ChangeState(SmppConnectionState.Closed), _stop.Token);
                }
                catch (Exception)
                {
                }
            }
        }

        private int ChangeState(SmppConnectionState state)
        {
            ConnectionState = state;
            var args = new ConnectionStateChangedEventArgs(state, AutoReconnectDelay);
            ConnectionStateChanged?.Invoke(this, args);
            return args.ReconnectInteval;
        }

        private void KeepAlive()
        {
            try
            {
                Request(EnquireLink, NoBody);
            }
            catch (Exception)
            {
                // No answer: the link is dead, and closing it ends the reading loop.
                _tcpClient?.Close();
            }
        }

        /// <summary>
        /// Sends one submit_sm and waits for its response; MessageSent carries the SMSC's message id.
        /// </summary>
        public void SendMessage(TextMessage message)
        {
            var coding = Properties.DefaultEncoding;
            var text = Encode(message.Text ?? "", coding);
            var submit = new PduWriter().CString(Properties.DefaultServiceType)
                .Byte((byte)Properties.AddressTon).Byte((byte)Properties.AddressNpi).CString(message.SourceAddress)
                .Byte((byte)Properties.AddressTon).Byte((byte)Properties.AddressNpi).CString(message.DestinationAddress)
                .Byte(0).Byte(0).Byte(0).CString("").CString("")
                .Byte((byte)(message.RegisterDeliveryNotification ? 1 : 0)).Byte(0).Byte((byte)coding).Byte(0);
            // short_message holds at most 254 octets; longer text goes in the message_payload TLV.
            if (text.Length <= 254)
                submit.Byte((byte)text.Length).Bytes(text);
            else
                submit.Byte(0).Tlv(0x0424, text);
            if (message.SubmitUserMessageReference)
                submit.Tlv(0x0204, new byte[] { (byte)(_sequence >> 8), (byte)_sequence });

            var answer = Request(SubmitSm, submit.ToArray());
            if (answer.Status != 0)
                throw new InvalidOperationException($"submit_sm refused by the SMSC, command_status 0x{answer.Status:x8}");

            var at = 0;
            message.ReceiptedMessageId = ReadCString(answer.Body, ref at);
            MessageSent?.Invoke(this, new MessageEventArgs(message));
        }

        private static byte[] Encode(string text, DataCoding coding)
        {
            switch (coding)
            {
                case DataCoding.Ucs2:
                    return Encoding.BigEndianUnicode.GetBytes(text);
                case DataCoding.Latin1:
                    return Encoding.Latin1.GetBytes(text);
                default:
                    return Encoding.ASCII.GetBytes(text);
            }
        }

        private Pdu Request(uint command, byte[] body)
        {
            var sequence = (uint)Interlocked.Increment(ref _sequence);
            var answer = new TaskCompletionSource<Pdu>(TaskCreationOptions.RunContinuationsAsynchronously);
            _pending[sequence] = answer;
            try
            {
                Write(command, 0, sequence, body);
                if (Task.WaitAny(new Task[] { answer.Task }, ResponseTimeout) < 0)
                    throw new TimeoutException($"The SMSC did not answer command 0x{command:x8}");
                return answer.Task.GetAwaiter().GetResult();
            }
            finally
            {
                _pending.TryRemove(sequence, out _);
            }
        }

        private void Write(uint command, uint status, uint sequence, byte[] body)
        {
            var stream = _stream ?? throw new InvalidOperationException("The SMPP client is not connected");
            var pdu = new byte[16 + body.Length];
            BinaryPrimitives.WriteUInt32BigEndian(pdu, (uint)pdu.Length);
            BinaryPrimitives.WriteUInt32BigEndian(pdu.AsSpan(4), command);
            BinaryPrimitives.WriteUInt32BigEndian(pdu.AsSpan(8), status);
            BinaryPrimitives.WriteUInt32BigEndian(pdu.AsSpan(12), sequence);
            body.CopyTo(pdu, 16);
            lock (_writeLock)
            {
                stream.Write(pdu);
            }
        }

        private async Task ReadAsync(NetworkStream stream)
        {
            var header = new byte[16];
            while (true)
            {
                await stream.ReadExactlyAsync(header);
                var body = new byte[BinaryPrimitives.ReadUInt32BigEndian(header) - 16];
                await stream.ReadExactlyAsync(body);
                var pdu = new Pdu(BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(4)),
                    BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(8)),
                    BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(12)), body);

                if ((pdu.Command & Response) != 0)
                {
                    if (_pending.TryGetValue(pdu.Sequence, out var answer))
                        answer.TrySetResult(pdu);
                    continue;
                }

                switch (pdu.Command)
                {
                    case EnquireLink:
                        Write(EnquireLink | Response, 0, pdu.Sequence, NoBody);
                        break;
                    case DeliverSm:
                        Write(DeliverSm | Response, 0, pdu.Sequence, new byte[1]);
                        Delivered(pdu.Body);
                        break;
                    case Unbind:
                        Write(Unbind | Response, 0, pdu.Sequence, NoBody);
                        return;
                    default:
                        // ESME_RINVCMDID: a command this client does not take.
                        Write(GenericNack, 0x03, pdu.Sequence, NoBody);
                        break;
                }
            }
        }

        /// <summary>
        /// Raises MessageDelivered for a delivery receipt, with the id from receipted_message_id,
        /// else from the receipt text's "id:" field.
        /// </summary>
        private void Delivered(byte[] body)
        {
            var at = 0;
            ReadCString(body, ref at);
            at += 2;
            ReadCString(body, ref at);
            at += 2;
            ReadCString(body, ref at);
            var esmClass = body[at];
            at += 3;
            ReadCString(body, ref at);
            ReadCString(body, ref at);
            at += 4;
            var length = body[at++];
            var text = Encoding.ASCII.GetString(body, at, length);
            at += length;

            string receiptedMessageId = null;
            while (at + 4 <= body.Length)
            {
                var tag = BinaryPrimitives.ReadUInt16BigEndian(body.AsSpan(at));
                var tlvLength = BinaryPrimitives.ReadUInt16BigEndian(body.AsSpan(at + 2));
                if (tag == 0x001E)
                {
                    var value = at + 4;
                    receiptedMessageId = ReadCString(body, ref value);
                }
                at += 4 + tlvLength;
            }

            // Only esm_class 0x04 marks a delivery receipt; other deliver_sm are incoming messages.
            if ((esmClass & 0x04) == 0)
                return;

            receiptedMessageId ??= Regex.Match(text, @"id:(\S+)").Groups[1].Value;
            MessageDelivered?.Invoke(this, new MessageEventArgs(new ShortMessage { ReceiptedMessageId = receiptedMessageId }));
        }

        private static string ReadCString(byte[] body, ref int at)
        {
            var end = Array.IndexOf(body, (byte)0, at);
            if (end < 0)
                end = body.Length;
            var value = Encoding.ASCII.GetString(body, at, end - at);
            at = end + 1;
            return value;
        }

        private void Drop()
        {
            _tcpClient?.Close();
            _stream = null;
            foreach (var sequence in _pending.Keys)
            {
                if (_pending.TryRemove(sequence, out var answer))
                    answer.TrySetException(new IOException("The SMPP connection was closed"));
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            try
            {
                if (ConnectionState == SmppConnectionState.Connected)
                    Write(Unbind, 0, (uint)Interlocked.Increment(ref _sequence), NoBody);
            }
            catch (Exception)
            {
            }

            Drop();
            ConnectionState = SmppConnectionState.Closed;
        }

        private class Pdu
        {
            public Pdu(uint command, uint status, uint sequence, byte[] body)
            {
                Command = command;
                Status = status;
                Sequence = sequence;
                Body = body;
            }

            public uint Command { get; }
            public uint Status { get; }
            public uint Sequence { get; }
            public byte[] Body { get; }
        }

        private class PduWriter
        {
            private readonly MemoryStream _body = new MemoryStream();

            public PduWriter Byte(byte value)
            {
                _body.WriteByte(value);
                return this;
            }

            public PduWriter Bytes(byte[] value)
            {
                _body.Write(value);
                return this;
            }

            public PduWriter CString(string value) => Bytes(Encoding.ASCII.GetBytes(value ?? "")).Byte(0);

            public PduWriter Tlv(ushort tag, byte[] value)
            {
                var head = new byte[4];
                BinaryPrimitives.WriteUInt16BigEndian(head, tag);
                BinaryPrimitives.WriteUInt16BigEndian(head.AsSpan(2), (ushort)value.Length);
                return Bytes(head).Bytes(value);
            }

            public byte[] ToArray() => _body.ToArray();
        }
    }
}
