using System.Configuration;
using Microsoft.Extensions.Logging;

namespace Syrator.Extensions.Logging.Legacy.Filtering;

/// <inheritdoc />
public class Filter : ConfigurationElement {
    /// <summary>
    /// Both attributes are required, so a filter element missing either one fails when the section
    /// loads rather than producing an empty override.
    /// </summary>
    private const string _OverriddenLevel = "overriddenLevel";
    private const string _SourceContext = "sourceContext";

    /// <summary>
    /// The replacement log level.
    /// </summary>
    [ConfigurationProperty(_OverriddenLevel, IsRequired = true)]
    public LogLevel OverriddenLevel => (LogLevel)this[_OverriddenLevel];

    /// <summary>
    /// The source context to be affected.
    /// </summary>
    [ConfigurationProperty(_SourceContext, IsRequired = true)]
    public string SourceContext => (string)this[_SourceContext];
}
