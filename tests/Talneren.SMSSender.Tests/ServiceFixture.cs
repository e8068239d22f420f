/*
 * Starts the whole service once for every class in the Service collection. It finds the repository
 * root, drops the test database and starts node processes for the SMSC and the HTTP gateways,
 * collecting their output lines. It then sets the environment the program reads and runs the
 * program on Kestrel through WebApplicationFactory. A temporary queue bound to the service's
 * exchange records the events the service publishes. The environment is set and the old request
 * queue deleted before the factory starts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Npgsql;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Talneren.SMSSender.Data.Context;
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.ServiceIntegration.Dtos;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// Ties the fixture to the Service collection name, so every class marked with it shares one
    /// instance and runs serially.
    /// </summary>
    [CollectionDefinition("Service")]
    public class ServiceFixtureCollection : ICollectionFixture<ServiceFixture>
    {
    }

    /// <summary>
    /// The service as the program starts it, on Kestrel, over real PostgreSQL and RabbitMQ (started
    /// by deps.sh, the tests in a RabbitMQ virtual host of their own), with its own SMSC and gateway
    /// stand-ins and a queue that sees what it publishes.
    /// OpenSSL reads SSL_CERT_FILE from the environment that deps.sh exports, so the gateway stand-in
    /// here reuses the certificate kept there.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public const string ServiceAddress = "http://127.0.0.1:5181";
        public const int SmscPort = 2785;
        /// <summary>
        /// Has no database name; callers append postgres for administration or smssender_tests for
        /// the service's data.
        /// </summary>
        private const string Database = "Host=127.0.0.1;Username=smssender;Password=smssender;Database=";

        private readonly string _root;
        private readonly WebApplicationFactory<Program> _factory;
        private readonly IConnection _rabbit;
        private readonly IModel _channel;
        private Process _smsc;
        private Process _gateways;

        public ConcurrentQueue<string> SmscLog { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<string> GatewayLog { get; } = new ConcurrentQueue<string>();
        /// <summary>
        /// The routing key and UTF-8 body of every event seen on the temporary queue, in arrival
        /// order.
        /// </summary>
        public ConcurrentQueue<(string RoutingKey, string Body)> Published { get; } = new ConcurrentQueue<(string, string)>();

        public ServiceFixture()
        {
            _root = AppContext.BaseDirectory;
            // Walks up from the test binaries' folder until the solution file appears; the node
            // scripts run relative to that root. If no parent holds it, the walk reaches null and
            // Path.Combine throws.
            while (!File.Exists(Path.Combine(_root, "Talneren.SMSSender.slnx")))
                _root = Path.GetDirectoryName(_root);

            // Npgsql reads this once, at its first use, so it is set here as the program sets it.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            // The service runs in this process, beside tests that block while they wait; with the
            // pool's few threads held there, its callbacks waited half a second and more.
            ThreadPool.GetMinThreads(out var workerThreads, out var completionPortThreads);
            // Raises only the worker minimum, to at least 32, and keeps a higher existing value;
            // the I/O minimum is left as it was.
            ThreadPool.SetMinThreads(Math.Max(workerThreads, 32), completionPortThreads);
            using (var connection = new NpgsqlConnection(Database + "postgres"))
            {
                connection.Open();
                // With force, the drop succeeds even while sessions remain, so no rows survive
                // from an earlier run.
                new NpgsqlCommand("drop database if exists smssender_tests with (force)", connection).ExecuteNonQuery();
            }

            StartSmsc();
            StartGateways(GatewayAccounts);

            // These send the service's outgoing HTTP through port 8095, where the gateway process
            // listens, while loopback traffic goes direct.
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:8095");
            Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:8095");
            Environment.SetEnvironmentVariable("NO_PROXY", "localhost,127.0.0.1");
            Environment.SetEnvironmentVariable("ConnectionStrings__SmsSender", Database + "smssender_tests");
            Environment.SetEnvironmentVariable("RMQ_QUEUE_SMS", "talneren.smssender.tests.sms");
            Environment.SetEnvironmentVariable("RMQ_VIRTUAL_HOST", "smssender_tests");

            _rabbit = new ConnectionFactory { HostName = "127.0.0.1", VirtualHost = "smssender_tests" }.CreateConnection();
            _channel = _rabbit.CreateModel();
            // Requests left by an earlier run name providers of the dropped database.
            _channel.QueueDelete("talneren.smssender.tests.sms");

            _factory = new WebApplicationFactory<Program>();
            _factory.UseKestrel(5181);
            _factory.StartServer();

            // QueueDeclare with no arguments gives a server-named, exclusive, auto-deleted queue,
            // so the queue goes away with the connection.
            var queue = _channel.QueueDeclare().QueueName;
            foreach (var routingKey in new[] { "SmsStatusUpdatedEvent", "ConnectionStatusEvent" })
                _channel.QueueBind(queue, "talneren.smssender", routingKey);
            var consumer = new EventingBasicConsumer(_channel);
            consumer.Received += (_, e) => Published.Enqueue((e.RoutingKey, Encoding.UTF8.GetString(e.Body.ToArray())));
            // Auto-acknowledge, so each message leaves the queue as soon as it is delivered to the
            // consumer.
            _channel.BasicConsume(queue, true, consumer);
        }

        public void StartSmsc()
        {
            _smsc = Start(SmscLog, "stubs/smsc/smsc.js", SmscPort.ToString(), "talneren", "smpp-secret", "79990000000");
            WaitFor(() => SmscLog.Any(l => l.Contains("listening")), "the SMSC stand-in to listen");
        }

        /// <summary>
        /// The accounts of the service's `providers` setting.
        /// </summary>
        public static readonly string[] GatewayAccounts =
            { "talneren-rapporto:rapporto-secret", "talneren-mts:mts-token", "talneren-zagruzka:zagruzka-secret" };

        /// <summary>
        /// Kills any earlier process and waits for it to exit, so the port is free. It clears the
        /// log so the wait below needs fresh output; the first line counts as ready.
        /// </summary>
        public void StartGateways(params string[] accounts)
        {
            _gateways?.Kill();
            _gateways?.WaitForExit();
            GatewayLog.Clear();
            // The arguments are the script, the port, the certificate path from SSL_CERT_FILE,
            // then each login:secret account.
            _gateways = Start(GatewayLog, new[] { "stubs/gateways/gateways.js", "8095", Environment.GetEnvironmentVariable("SSL_CERT_FILE") }.Concat(accounts).ToArray());
            WaitFor(() => GatewayLog.Any(), "the gateway stand-in to listen");
        }

        public void StopSmsc()
        {
            _smsc.Kill();
            _smsc.WaitForExit();
            SmscLog.Clear();
        }

        private Process Start(ConcurrentQueue<string> log, params string[] arguments)
        {
            // Only stdout is redirected; lines arrive on a background reader, and the null that
            // marks the end of the stream is skipped.
            var start = new ProcessStartInfo("node") { WorkingDirectory = _root, RedirectStandardOutput = true };
            foreach (var argument in arguments)
                start.ArgumentList.Add(argument);
            var process = Process.Start(start);
            process.OutputDataReceived += (_, e) => { if (e.Data != null) log.Enqueue(e.Data); };
            process.BeginOutputReadLine();
            return process;
        }

        public ApplicationContext Db() => new ApplicationContext(new DbContextOptionsBuilder<ApplicationContext>()
            .UseNpgsql(Database + "smssender_tests").Options);

        public IServiceProvider Services => _factory.Services;

        /// <summary>
        /// Lets the service's database take connections or refuses them; a refusal also ends the open
        /// ones, as a stopping server does.
        /// </summary>
        public void AllowDatabaseConnections(bool allow)
        {
            using (var connection = new NpgsqlConnection(Database + "postgres"))
            {
                connection.Open();
                new NpgsqlCommand("alter database smssender_tests allow_connections " + (allow ? "true" : "false"), connection).ExecuteNonQuery();
                // Ending the open sessions makes a refusal take effect at once, since
                // allow_connections only blocks new ones. ClearAllPools then drops this process's
                // pooled connections, which the terminated sessions left dead.
                new NpgsqlCommand("select pg_terminate_backend(pid) from pg_stat_activity where datname = 'smssender_tests'", connection).ExecuteNonQuery();
            }
            NpgsqlConnection.ClearAllPools();
        }

        public static SmsProviderDto Provider(string password = "smpp-secret") => new SmsProviderDto
        {
            Id = Guid.NewGuid(),
            Active = true,
            Name = "SMSC stand-in",
            Host = "127.0.0.1",
            Port = SmscPort,
            Login = "talneren",
            Password = password,
            SmppVersionId = new Guid("783DDDE5-D4B5-460A-B5E4-6321F988FF6B"),
            SmppNPIId = new Guid("552AE25D-1D98-46CE-84FE-27FBFCC69E76"),
            SmppTONId = new Guid("D6570A0B-C26A-4D3D-9DA2-75098A79BA93"),
            SmsEncodingId = new Guid("67608F1C-D05E-4F20-B7DD-6A3E96E9C74F"),
            Throttling = 10
        };

        /// <summary>
        /// Publishes a send request as the CRM does.
        /// </summary>
        public void Publish(SendSmsEvent @event)
        {
            // A RabbitMQ channel should not be used by several threads at once, so publishes from
            // tests are serialised on the channel itself.
            lock (_channel)
            {
                _channel.BasicPublish("talneren.smssender", "SendSmsEvent", null, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(@event)));
            }
        }

        public List<string> Logs(Guid providerId)
        {
            using var db = Db();
            return db.SmppSmsProviderLogs.Where(l => l.ProviderId == providerId).OrderBy(l => l.Time).Select(l => l.Message).ToList();
        }

        /// <summary>
        /// Checks the condition first and then every 200 ms. Once more than the given number of
        /// seconds has passed with the condition still false, it throws a TimeoutException naming
        /// what was awaited.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Disposes the channel before its connection and stops the service before killing the node
        /// processes; Kill does not wait for them to exit.
        /// </summary>
        public void Dispose()
        {
            _channel.Dispose();
            _rabbit.Dispose();
            _factory.Dispose();
            _smsc.Kill();
            _gateways.Kill();
        }
    }
}
