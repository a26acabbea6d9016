using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
/// <summary>
/// A terminal that is eligible for this setting
/// </summary>
[DataContract]
public class EligibleTerminal : KeyedSettingsObject
{
    //--------------------------------------------------------------------------
    //  Private Member Variables
    //--------------------------------------------------------------------------
    private int _terminalId;
    //--------------------------------------------------------------------------
    //  Public Properties
    //--------------------------------------------------------------------------

    /// <summary>
    /// Pos Terminal Id
    /// </summary>
    [DataMember]
    public int TerminalId
    {
        get { return _terminalId; }
        set { SetProperty(ref _terminalId, value); }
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
        // The terminal id is a plain Int32 here, unlike the nullable terminal id in the drive-thru
        // options, so every eligible terminal always carries a number and an unset one reads back
        // as zero.
        _terminalId = reader.ReadInt32();
    }

    /// <summary>
    /// Write the values to a stream.
    /// </summary>
    /// <param name="writer">
    /// The <see cref="IWriter"/> to write to.
    /// </param>
    protected override void Write(IWriter writer)
    {
        // Base keyed data is written before the terminal id, matching the order Read uses;
        // changing either side alone breaks loading of stored entries.
        base.Write(writer);
        writer.WriteInt32(_terminalId);
    }
    //--------------------------------------------------------------------------
    //  Constructor
    //--------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="EligibleTerminal"/> class.
    /// </summary>
    public EligibleTerminal()
    {

    }
}
}
