using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
/// <summary>
/// A range of allowed SVS card numbers
/// </summary>
[DataContract]
public class SVSCardNumberRange : KeyedSettingsObject
{
    //--------------------------------------------------------------------------
    //  Private Member Variables
    //--------------------------------------------------------------------------
    private decimal _bottom;
    private decimal _top;

    //--------------------------------------------------------------------------
    //  Public Properties
    //--------------------------------------------------------------------------
    public static decimal MaxRangeValue => 79228162514264337593543950335M;

    /// <summary>
    /// Bottom of SVS Card Number Range
    /// </summary>
    [DataMember]
    public decimal Bottom
    {
        get { return _bottom; }
        set{SetProperty(ref _bottom, value);}
    }

    /// <summary>
    /// Top of SVS Card Number Range
    /// </summary>
    [DataMember]
    public decimal Top
    {
        get { return _top; }
        set{SetProperty(ref _top, value);}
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
        // Bottom is read before Top, matching Write; swapping either side silently exchanges the
        // two bounds.
        _bottom = reader.ReadDecimal();
        _top = reader.ReadDecimal();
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
        // Nothing here checks that Bottom is at or below Top, so a range can be stored and
        // reloaded with the bounds reversed.
        writer.WriteDecimal(_bottom);
        writer.WriteDecimal(_top);
    }

}
}
