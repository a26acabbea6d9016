/*
 * Periodically takes a snapshot of the clients connected to the MQTT server and stores it as a
 * JSON log entry. Start reads the interval and starts a timer. Each tick runs WriteReportAsync,
 * which builds a text report from GetClientsAsync, wraps it with BuildDataDogLogMessage, logs it
 * and hands it to the reporting repository. Stop, also called from the finalizer, halts the timer
 * and disposes it along with the token source.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MQTTnet.Server;
using System.Text;
using System.Text.Json;

namespace InStore.CommunicationHub.Logging.Report;

public class RemoteReportingService : IRemoteReportingService
{
    private readonly MqttServer _server;
    private readonly IRemoteReportingRepository _remoteReportingRepository;
    private readonly IConfiguration _configuration;
    private readonly ILogger<RemoteReportingService> _logger;
    private CancellationTokenSource _cancellationTokenSource;
    private Timer _timer;
    private TimeSpan _reportInterval = TimeSpan.FromMinutes(15);

    public RemoteReportingService(MqttServer server,
        IRemoteReportingRepository remoteReportingRepository,
        IConfiguration configuration,
        ILogger<RemoteReportingService> logger)
    {
        _server = server ?? throw new ArgumentNullException(nameof(MqttServer));
        _remoteReportingRepository = remoteReportingRepository ?? throw new ArgumentNullException(nameof(IRemoteReportingRepository));
        _configuration = configuration ?? throw new ArgumentNullException(nameof(IConfiguration));
        _logger = logger ?? throw new ArgumentNullException(nameof(ILogger));
    }

    ~RemoteReportingService ()
    {
        Stop();
    }

    public void Start()
    {
        // A missing or non-numeric Report:IntervalInMinutes keeps the 15-minute default. A value
        // of 5 gives the first report after 5 minutes and then one every 5 minutes, so none is
        // written at start-up.
        if (int.TryParse(_configuration["Report:IntervalInMinutes"], out var reportInterval))
        {
            _reportInterval = TimeSpan.FromMinutes(reportInterval);
        }

        _cancellationTokenSource = new CancellationTokenSource();
        var cancellationToken = _cancellationTokenSource.Token;
        _timer = new Timer(async _ => await WriteReportAsync(cancellationToken), null, _reportInterval, _reportInterval);
    }

    public void Stop()
    {
        // Change(-1, 0) sets an infinite due time so no further ticks are scheduled; the null
        // checks let Stop run even if Start never did.
        _timer?.Change(-1, 0);
        _timer?.Dispose();
        _cancellationTokenSource?.Dispose();
    }

    private async Task WriteReportAsync(CancellationToken cancellationToken)
    {
        // The catch-all matters because this runs inside an async timer lambda, where an escaping
        // exception would be rethrown on the thread pool.
        try
        {
            _logger.LogInformation($"Writing report to remote repository");
            var reportMessage = await GenerateReport();
            var dataDogMessage = BuildDataDogLogMessage("In-Store API Report", reportMessage);
            _logger.LogInformation(dataDogMessage);
            await _remoteReportingRepository.WriteReportAsync(dataDogMessage);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Error writing report to remote repository");
        }
    }

    private string BuildDataDogLogMessage(string title, string message)
    {
        // Timestamp uses the round-trip o format in UTC; level, version and application name are
        // fixed, and the text report goes in Details.
        var logMessage = new LogMessage
        {
            Timestamp = DateTime.UtcNow.ToString("o"),
            Message = title,
            Level = "Information",
            Details = message,
            Version = "1.0.0",
            SourceContext = typeof(RemoteReportingService).FullName,
            ApplicationName = "In-Store API"
        };

        return JsonSerializer.Serialize(logMessage);
    }

    private async Task<string> GenerateReport()
    {
        var connectedClients = await _server.GetClientsAsync();

        var sb = new StringBuilder();
        sb.AppendLine("In-Store API Report");

        // The report starts with a title line, followed by either a no-clients line or one line
        // per client with its endpoint, packet counts, byte counts and timestamps, each ending
        // with a period.
        if (connectedClients.Count == 0)
        {
            sb.Append("No clients connected");
        }
        else
        {
            connectedClients.ToList().ForEach(client =>
            {
                sb.Append($"ClientID: {client.Id}");
                sb.Append($", Connected: {client.ConnectedTimestamp}");
                sb.Append($", Endpoint: {client.Endpoint}");
                sb.Append($", ReceivedPackets: {client.ReceivedPacketsCount}, BytesReceived: {client.BytesReceived}, LastReceived: {client.LastPacketReceivedTimestamp}");
                sb.Append($", SentPackets: {client.SentPacketsCount}, BytesSent: {client.BytesSent}, LastSent: {client.LastPacketSentTimestamp}");
                sb.AppendLine($".");
            });
        }

        return sb.ToString();
    }
}
