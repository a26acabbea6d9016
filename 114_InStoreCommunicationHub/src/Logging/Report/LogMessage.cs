/*
 * JSON shape of a report entry: the first four properties serialize under the short keys @t, @m,
 * @l and @x, and the rest under their own names.
 */
using System;
using System.Text.Json.Serialization;

namespace InStore.CommunicationHub.Logging.Report;

public class LogMessage
{
    [JsonPropertyName("@t")]
    public string Timestamp { get; set; }

    [JsonPropertyName("@m")]
    public string Message { get; set; }

    [JsonPropertyName("@l")]
    public string Level { get; set; }

    [JsonPropertyName("@x")]
    public string Details { get; set; }
    public string Version { get; set; }
    public string SourceContext { get; set; }
    public string ApplicationName { get; set; }
}
