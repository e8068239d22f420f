/*
 * Names four kinds of connection failure, with Unknown for any other cause.
 */
namespace Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq
{
    public enum Error
    {
        ConnectionFailed,
        IncorrectCredentials,
        UnknownHost,
        Unknown
    }
}
