/*
 * Wraps one SMPP client session for a device id and sends text messages through it at a capped
 * rate. SendMessage accepts a message only while connected, cleans the phone number and puts the
 * message on an unbounded send queue. One consumer loop reads that queue, drops messages of
 * stopped bulks, sends the rest while connected and moves the others to a holding queue, whose
 * loop feeds them back after a delay. Client events become calls on the handlers set through the
 * Set methods, and each Closed event also sets a reconnect delay that grows with consecutive
 * closes.
 */
using JamaaTech.Smpp.Net.Client;

using Talneren.SMSSender.SmppSender.Bulk;
using Talneren.SMSSender.SmppSender.Core;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using Talneren.SMSSender.SmppSender.Message;

using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Talneren.SMSSender.SmppSender.Connection
{
    /// <summary>
    /// Соединение с SMPP сервером.
    /// </summary>
    public class SmppConnection : IDisposable
    {
        /// <summary>
        /// The library client that owns the network session; its events drive the state, delivery
        /// and sent handlers.
        /// </summary>
        private readonly SmppClient _smppClient;

        /// <summary>
        /// Handlers are optional: each call site checks for null, so an unset handler means that
        /// event is ignored.
        /// </summary>
        private IConnectionStateChangeHandler _connectionStateChangeHandler;
        private IDeliveryHandler _deliveryHandler;
        private IReadHandler _readHandler;
        private ISendingErrorHandler _errorHandler;
        private ISuccessSentHandler _successSentHandler;

        /// <summary>
        /// Pause after each send, in whole milliseconds.
        /// </summary>
        private readonly int _periodMilliseconds;

        /// <summary>
        /// Аппаратный идентификатор устройства, ассоциированного с данным соединением.
        /// </summary>
        public Guid ConnectionId { get; set; }

        private Task _consumerTask;
        /// <summary>
        /// Count of consecutive Closed events since the last Open or successful connect; -1 means
        /// none, so the first close gives iteration 0.
        /// </summary>
        private int _reconnectIteration;
        /// <summary>
        /// Messages waiting to be sent, read by a single consumer loop.
        /// </summary>
        private readonly Channel<SmsBulkMessage> _sendChannel;
        /// <summary>
        /// Holds messages that reached the consumer while the link was down, until the holding loop
        /// puts them back on the send queue.
        /// </summary>
        private readonly Channel<SmsBulkMessage> _notSentChannel;

        /// <summary>
        /// Shared set of paused bulk ids, checked for each message the consumer reads.
        /// </summary>
        private SmsBulkStopper _smsBulkStopper;

        /// <summary>
        /// Создание нового экземпляра <see cref="SmppConnection"/>.
        /// </summary>
        /// <param name="connectionId">Аппаратный идентификатор устройства, ассоциированного с данным соединением.</param>.
        /// <param name="props">Свойства подключения к SMPP серверу.</param>.
        public SmppConnection(Guid connectionId, SmppConnectionProperties props, SmsBulkStopper smsBulkStopper)
        {
            _sendChannel = Channel.CreateUnbounded<SmsBulkMessage>();
            _notSentChannel = Channel.CreateUnbounded<SmsBulkMessage>();

            _smsBulkStopper = smsBulkStopper;

            ConnectionId = connectionId;
            ConnectionProperties = props;
            _smppClient = new SmppClient()
            {
                AutoReconnectDelay = 3000,
                KeepAliveInterval = 20000,
                Properties =
                {
                    SystemID = props.SystemId,
                    Password = props.Password,
                    Port = props.Port,
                    Host = props.Host,
                    SystemType = props.SystemType,
                    DefaultServiceType = "transceiver",
                    InterfaceVersion = (JamaaTech.Smpp.Net.Lib.InterfaceVersion)props.Version,
                    AddressTon = (JamaaTech.Smpp.Net.Lib.TypeOfNumber)props.Ton,
                    DefaultEncoding = (JamaaTech.Smpp.Net.Lib.DataCoding)props.Encoding,
                    AddressNpi = (JamaaTech.Smpp.Net.Lib.NumberingPlanIndicator)props.Npi
                }
            };

            // MaxSpeed 10 gives 100 ms and 3 gives 333 ms by integer division; above 1000 the
            // result is 0 and sends are not paced.
            _periodMilliseconds = 1000 / props.MaxSpeed;

            _smppClient.ConnectionStateChanged += SmppClient_ConnectionStateChanged;
            _smppClient.MessageDelivered += SmppClient_MessageDelivered;
            _smppClient.MessageSent += SmppClient_MessageSent;

            // Starts the holding-queue loop, which runs until Dispose completes that queue; the
            // returned task is not kept.
            CreateNotSentChannel().ConfigureAwait(false);
        }

        /// <summary>
        /// Reports a sent message by the reference set in SendMessage (the message Guid as a
        /// string) together with its ReceiptedMessageId.
        /// </summary>
        private void SmppClient_MessageSent(object sender, MessageEventArgs e)
        {
            _successSentHandler?.Handle(this, e.ShortMessage.UserMessageReference, e.ShortMessage.ReceiptedMessageId);
        }

        private void SmppClient_MessageDelivered(object sender, MessageEventArgs e)
        {
            _deliveryHandler?.Handle(this, e.ShortMessage.UserMessageReference, e.ShortMessage.ReceiptedMessageId);
        }

        private void HandleStateChange(ConnectionState state)
        {
            _connectionStateChangeHandler?.Handle(this, state);
        }

        private void SmppClient_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            switch (e.CurrentState)
            {
                case SmppConnectionState.Closed:
                    HandleStateChange(ConnectionState.Closed);
                    // The library waits this long before its next reconnect attempt.
                    e.ReconnectInteval = GetReconnectInterval();
                    break;

                case SmppConnectionState.Connected:
                    // Ensures a reader exists before handlers hear of the connection, so queued
                    // and held messages start flowing again.
                    CreateConsumer();

                    HandleStateChange(ConnectionState.Connected);

                    // A successful connect resets the back-off, so the next close waits the base
                    // 3000 ms again.
                    _reconnectIteration = -1;
                    break;

                case SmppConnectionState.Connecting:
                    HandleStateChange(ConnectionState.Connecting);
                    break;

            }
        }

        /// <summary>
        /// Increments the close count and returns 3000 + count × 2000 ms: the first close after a
        /// connect gives 3000, the second 5000, the third 7000.
        /// </summary>
        private int GetReconnectInterval()
        {
            _reconnectIteration++;
            return _smppClient.AutoReconnectDelay + _reconnectIteration * 2000;
        }

        private void CreateConsumer()
        {
            // Starts a reader only when none exists or the last one ended, so the channel never
            // has two readers; the lock keeps a connect event and a SendMessage from both starting one.
            lock (_sendChannel)
            {
                if (_consumerTask == null || _consumerTask.IsCompleted)
                {
                    _consumerTask = CreateConsumerChannel();
                }
            }
        }

        private async Task CreateConsumerChannel()
        {
            // Yields first, so CreateConsumer returns before any message is read or sent on the
            // caller's thread; the loop then runs until Dispose completes the queue.
            await Task.Delay(1).ConfigureAwait(false);

            await foreach (var message in _sendChannel.Reader.ReadAllAsync())
            {
                // A message of a paused bulk is read and dropped here, so resuming that bulk later
                // does not bring it back.
                if (IsBulkNotStopped(message))
                {
                    // State is checked for each message because the link can drop while the queue
                    // is being drained.
                    if (State == ConnectionState.Connected)
                    {
                        SendMessageNow(message);

                        // Pausing after every send keeps this connection at about MaxSpeed
                        // messages per second or fewer.
                        await Task.Delay(_periodMilliseconds);
                    }
                    else
                    {
                        // The holding loop returns this message to the send queue later.
                        _notSentChannel.Writer.WriteAsync(message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only for a message whose bulk id is in the stopper right now; messages
        /// without a bulk id always pass.
        /// </summary>
        private bool IsBulkNotStopped(SmsBulkMessage message)
        {
            if (!message.BulkId.HasValue)
            {
                return true;
            }

            if (_smsBulkStopper.IsStopped(message.BulkId.Value))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Waits twice the send period for each message (200 ms at MaxSpeed 10), then appends it to
        /// the back of the send queue, after the messages already there; while the link stays down,
        /// a message keeps cycling between the two queues.
        /// </summary>
        private async Task CreateNotSentChannel()
        {
            await Task.Delay(1).ConfigureAwait(false);

            await foreach (var message in _notSentChannel.Reader.ReadAllAsync())
            {
                await Task.Delay(_periodMilliseconds * 2);

                _sendChannel.Writer.WriteAsync(message);
            }
        }

        /// <summary>
        /// Exceptions from the client go to the error handler with the message and its reference;
        /// without a handler they are dropped and the consumer moves on.
        /// </summary>
        private void SendMessageNow(TextMessage message)
        {
            try
            {
                _smppClient.SendMessage(message);
            }
            catch (Exception e)
            {
                if (_errorHandler != null)
                {
                    _errorHandler.Handle(this, new SendingError(e, message), message.UserMessageReference);
                }
            }
        }

        /// <summary>
        /// Strips every non-digit and turns an 11-digit number starting with 8 into one starting
        /// with 7: "8 (912) 345-67-89" becomes "89123456789", then "79123456789". Other numbers
        /// come back as bare digits.
        /// </summary>
        private string PreparePhoneNumber(string phoneNumber)
        {
            var clean = Regex.Replace(phoneNumber, @"\D", "");

            if (clean.Length == 11 && clean[0] == '8')
            {
                var sb = new StringBuilder(clean);
                sb[0] = '7';

                clean = sb.ToString();
            }

            return clean;
        }

        /// <summary>
        /// Текущее состояние соединения с SMPP сервером.
        /// </summary>
        public ConnectionState State
        {
            get
            {
                // Any library state other than Connected or Closed is reported as Connecting.
                switch (_smppClient.ConnectionState)
                {
                    case SmppConnectionState.Connected:
                        return ConnectionState.Connected;

                    case SmppConnectionState.Closed:
                        return ConnectionState.Closed;

                    default:
                        return ConnectionState.Connecting;
                }
            }
        }

        /// <summary>
        /// Свойства подключения к SMPP серверу.
        /// </summary>
        public SmppConnectionProperties ConnectionProperties { get; }

        /// <summary>
        /// Установка обработчика смены состояния соединения.
        /// </summary>
        /// <param name="handler">Обработчик смены состояния соединения..</param>.
        public void SetConnectionStateChangeHandler(IConnectionStateChangeHandler handler)
        {
            _connectionStateChangeHandler = handler;
        }

        /// <summary>
        /// Установка обработчика уведомлений о доставке сообщения.
        /// </summary>
        /// <param name="handler">Обработчик уведомлений о доставке сообщения.</param>.
        public void SetDeliveryNotificationHandler(IDeliveryHandler handler)
        {
            _deliveryHandler = handler;
        }

        /// <summary>
        /// Установка обработчика уведомлений о прочтении сообщения.
        /// </summary>
        /// <param name="handler">Обработчик уведомлений о доставке сообщения.</param>.
        public void SetReadNotificationHandler(IReadHandler handler)
        {
            _readHandler = handler;
        }

        /// <summary>
        /// Установка обработчика ошибок отправления сообщения.
        /// </summary>
        /// <param name="handler">Обработчик ошибок отправления сообщения.</param>.
        public void SetSendingErrorHandler(ISendingErrorHandler handler)
        {
            _errorHandler = handler;
        }

        public void SetSuccessSentHandler(ISuccessSentHandler handler)
        {
            _successSentHandler = handler;
        }

        /// <summary>
        /// Открытие соединения с сервером.
        /// </summary>
        /// <exception cref="ConnectionException"></exception>
        public void Open()
        {
            // Resetting before Start makes the first close after opening wait the base 3000 ms.
            _reconnectIteration = -1;

            _smppClient.Start();
        }

        /// <summary>
        /// Отправка текстового сообщения на указанный номер телефона.
        /// </summary>
        /// <param name="messageId">Идентификатор отправляемого сообщения.</param>.
        /// <param name="phone">Номер телефона получателя.</param>.
        /// <param name="text">Текст отправляемого сообщения.</param>.
        /// <param name="sourceAddress">Номер телефона, на который будут отправлены ответные сообщения (СМС).</param>.
        public void SendMessage(Guid messageId, string phone, string text, string sourceAddress, Guid? bulkId = null)
        {
            // While not connected nothing is queued, and the error handler gets a
            // ConnectionException with a null message.
            if (State == ConnectionState.Connected)
            {
                // Delivery receipts are requested, and the Guid goes out as the user message
                // reference, which the sent and delivery handlers receive back.
                var message = new SmsBulkMessage()
                {
                    DestinationAddress = PreparePhoneNumber(phone),
                    SourceAddress = sourceAddress,
                    RegisterDeliveryNotification = true,
                    Text = text,
                    UserMessageReference = messageId.ToString(),
                    SubmitUserMessageReference = true,
                    BulkId = bulkId
                };
                // Starts a reader first if the previous consumer has ended.
                CreateConsumer();

                _sendChannel.Writer.WriteAsync(message);
            }
            else
            {
                var exception = new ConnectionException("Sending message operation failed because the SmppClient is not connected");
                _errorHandler?.Handle(this, new SendingError(exception, null), messageId.ToString());
            }
        }

        /// <summary>
        /// Освобождение всех ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing first keeps the client's own disposal from raising events here, so the
            // Closed notice below comes from this class.
            _smppClient.ConnectionStateChanged -= SmppClient_ConnectionStateChanged;
            _smppClient.MessageDelivered -= SmppClient_MessageDelivered;
            _smppClient.MessageSent -= SmppClient_MessageSent;

            // Skipped when already Closed, so handlers are not told twice.
            if (State != ConnectionState.Closed)
            {
                HandleStateChange(ConnectionState.Closed);
            }

            _smppClient.Dispose();

            // Completing both queues ends the consumer and holding loops; messages still queued are dropped.
            _sendChannel.Writer.TryComplete();
            _notSentChannel.Writer.TryComplete();

            GC.SuppressFinalize(this);
        }
    }
}
