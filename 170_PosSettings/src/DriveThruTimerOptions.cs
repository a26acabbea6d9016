using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
/// <summary>
/// Settings that define the drive thru timer settings
/// </summary>
[DataContract]
public class DriveThruTimerOptions : OwnedSettingsObject
{
    //--------------------------------------------------------------------------
    //  Private Member Variables
    //--------------------------------------------------------------------------
    private DriveThruTimerInterfaceType _interfaceType;
    /// <summary>
    /// The address is allowed to be stored as null.
    /// </summary>
    [SerializeNull]
    private string _ipAddress;
    private int? _ipPort;
    private DriveThruTimerModel _model;
    private int? _terminalId;

    //--------------------------------------------------------------------------
    //  Public Properties
    //--------------------------------------------------------------------------

    /// <summary>
    /// Timer Interface Type
    /// </summary>
    [DataMember]
    public DriveThruTimerInterfaceType InterfaceType
    {
        get { return _interfaceType; }
        set{SetProperty(ref _interfaceType, value);}
    }

    /// <summary>
    /// Timer Ip Address
    /// </summary>
    [DataMember]
    public string IpAddress
    {
        get { return _ipAddress; }
        set{SetProperty(ref _ipAddress, value);}
    }

    /// <summary>
    /// Timer IP Port
    /// </summary>
    [DataMember]
    public int? IpPort
    {
        get { return _ipPort; }
        set{SetProperty(ref _ipPort, value);}
    }

    /// <summary>
    /// Timer Model
    /// </summary>
    [DataMember]
    public DriveThruTimerModel Model
    {
        get { return _model; }
        set{SetProperty(ref _model, value);}
    }

    /// <summary>
    /// Pos Terminal Id
    /// </summary>
    [DataMember]
    public int? TerminalId
    {
        get { return _terminalId; }
        set{SetProperty(ref _terminalId, value);}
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
        base.Read(reader);
        // Interface type and model are each stored as a single byte, so their enum values must
        // stay within 0 to 255 or they will not round-trip.
        _interfaceType = (DriveThruTimerInterfaceType)reader.ReadByte();
        // The address may be null and is read with the null-aware call, matching the SerializeNull
        // marking on the field.
        _ipAddress = reader.ReadStringNull();
        // Port and terminal id stay null when unset instead of turning into zero, because the
        // nullable Int32 calls are used on both sides.
        _ipPort = reader.ReadInt32Null();
        _model = (DriveThruTimerModel)reader.ReadByte();
        _terminalId = reader.ReadInt32Null();
    }

    /// <summary>
    /// Write the values to a stream.
    /// </summary>
    /// <param name="writer">
    /// The <see cref="IWriter"/> to write to.
    /// </param>
    protected override void Write(IWriter writer)
    {
        // Base data comes first, then interface type, address, port, model and terminal id, in the
        // exact order Read consumes them; new fields belong at the end of both methods.
        base.Write(writer);
        writer.WriteByte((byte)_interfaceType);
        writer.WriteStringNull(_ipAddress);
        writer.WriteInt32Null(_ipPort);
        writer.WriteByte((byte)_model);
        writer.WriteInt32Null(_terminalId);
    }
    //--------------------------------------------------------------------------
    //  Constructor
    //--------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="DriveThruTimerOptions"/> class.
    /// </summary>
    public DriveThruTimerOptions()
    {
        
    }
}
}
