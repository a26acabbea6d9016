using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
/// <summary>
/// The alias and derived-type attributes let a stored BeanstalkOptions come back as that subclass
/// rather than the base options type.
/// </summary>
[DataContract]
[DerivedTypeAlias(typeof(BeanstalkOptions), "Beanstalk")]
[KnownType(typeof(BeanstalkOptions))]
[SerializeDerived(typeof(BeanstalkOptions))]
public class SingleUsePromotionProcessorOptions : OwnedSettingsObject
{
    //--------------------------------------------------------------------------
    //  Private Member Variables
    //--------------------------------------------------------------------------
    private string _apiUrl;
    private bool _isEnabled;
    private string _password;
    private int? _port;
    private SingleUsePromotionProcessor _processor;
    /// <summary>
    /// Username may be stored as null, and Read and Write both use the null-aware string calls for
    /// it.
    /// </summary>
    [SerializeNull]
    private string _username;

    //--------------------------------------------------------------------------
    //  Public Properties
    //--------------------------------------------------------------------------

    /// <summary>
    /// The Api Url for the api call.
    /// </summary>
    [DataMember]
    public string ApiUrl
    {
        get { return _apiUrl; }
        set{SetProperty(ref _apiUrl, value);}
    }

    /// <summary>
    /// Whether or not this promotion processor is enabled.
    /// </summary>
    [DataMember]
    public bool IsEnabled
    {
        get { return _isEnabled; }
        set{SetProperty(ref _isEnabled, value);}
    }

    /// <summary>
    /// The password the service provider requires for authentication.
    /// </summary>
    [DataMember]
    public string Password
    {
        get { return _password; }
        set{SetProperty(ref _password, value);}
    }

    /// <summary>
    /// The IP port of the service.
    /// </summary>
    [DataMember]
    public int? Port
    {
        get { return _port; }
        set{SetProperty(ref _port, value);}
    }

    /// <summary>
    /// The name of the single use promo processor that these options apply to.
    /// </summary>
    [DataMember]
    public SingleUsePromotionProcessor Processor
    {
        get { return _processor; }
        set{SetProperty(ref _processor, value);}
    }

    /// <summary>
    /// The user name the service provider requires for authentication.
    /// </summary>
    [DataMember]
    public string Username
    {
        get { return _username; }
        set{SetProperty(ref _username, value);}
    }

    //--------------------------------------------------------------------------
    //  Constructor
    //--------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleUsePromotionProcessorOptions"/> class.
    /// </summary>
    public SingleUsePromotionProcessorOptions()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleUsePromotionProcessorOptions"/> class.
    /// </summary>
    /// <param name="processor">The single use promo processor that these options apply to.</param>
    public SingleUsePromotionProcessorOptions(SingleUsePromotionProcessor processor)
    {
        // Assigned through the property so the change goes through SetProperty, the same path as
        // any later edit.
        Processor = processor;
    }

    //--------------------------------------------------------------------------
    //  Protected Methods
    //--------------------------------------------------------------------------

    /// <summary>
    /// Read the values from a stream.
    /// </summary>
    /// <param name="reader">
    /// The <see cref="IReader"/> to read from.
    /// </param>
    protected override void Read(IReader reader)
    {
        // The order here is apiUrl, isEnabled, password, port, processor, username and must stay
        // identical to Write; a mismatch reads each later field from the wrong bytes.
        base.Read(reader);
        _apiUrl = reader.ReadStringNull();
        _isEnabled = reader.ReadBoolean();
        _password = reader.ReadStringNull();
        // A null port is kept as null rather than becoming zero, since the nullable reader and
        // writer are used as a pair.
        _port = reader.ReadInt32Null();
        // The processor is stored as one byte, so its enum values must fit in 0 to 255 to
        // round-trip.
        _processor = (SingleUsePromotionProcessor)reader.ReadByte();
        _username = reader.ReadStringNull();
    }

    /// <summary>
    /// Write the values to a stream.
    /// </summary>
    /// <param name="writer">
    /// The <see cref="IWriter"/> to write to.
    /// </param>
    protected override void Write(IWriter writer)
    {
        base.Write(writer);
        writer.WriteStringNull(_apiUrl);
        writer.WriteBoolean(_isEnabled);
        writer.WriteStringNull(_password);
        writer.WriteInt32Null(_port);
        // The cast keeps only the low byte; a processor value above 255 would be written as a
        // different number.
        writer.WriteByte((byte)_processor);
        writer.WriteStringNull(_username);
    }
}
}
