using System.Configuration;

namespace Syrator.Extensions.Logging.Legacy.Filtering;

/// <inheritdoc />
public class Filters : ConfigurationElementCollection {
    /// <summary>
    /// Gets or sets a filter by its indexed position. 
    /// </summary>
    public Filter this[int index]
    {
        get => (BaseGet(index) as Filter)!;
        set {
            if (BaseGet(index) != null) {
                BaseRemoveAt(index);
            }
            BaseAdd(index, value);
        }
    }

    /// <summary>
    /// Gets or sets a filter by its string key. 
    /// </summary>
    public new Filter this[string responseString]
    {
        // Keys come from GetElementKey, so this looks up by source context; the parameter name
        // does not reflect that.
        get => (Filter)BaseGet(responseString)!;
        set {
            if (BaseGet(responseString) != null) {
                BaseRemoveAt(BaseIndexOf(BaseGet(responseString)));
            }
            // Any existing element with the same key is removed first, because BaseAdd would
            // otherwise reject the duplicate key.
            BaseAdd(value);
        }
    }

    /// <inheritdoc />
    protected override ConfigurationElement CreateNewElement() => new Filter();

    /// <inheritdoc />
    protected override object GetElementKey(ConfigurationElement element) => ((Filter)element).SourceContext;
}
