using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
/// <summary>
/// Base settings for smart promotions.
/// </summary>
[DataContract]
public class PromotionOptions : OwnedSettingsObject
{
//--------------------------------------------------------------------------
//  Private Member Variables
//--------------------------------------------------------------------------
private bool _promptToOverrideExistingPromo;
private bool _deleteNoValuePromo;

//--------------------------------------------------------------------------
//  Public Properties
//--------------------------------------------------------------------------

/// <summary>
/// When true, if an open and applied promotion exists in the transaction that's being
/// added, the cashier has to decide to either discard the currently applied promotion
/// or ignore the late applied promotion.
/// </summary>
[DataMember]
public bool PromptToOverrideExistingPromo
{
    get { return _promptToOverrideExistingPromo; }
    set { SetProperty(ref _promptToOverrideExistingPromo, value); }
}

/// <summary>
/// When true, any late applied promotions with no value (e.g. null, 0 for amount pct / sp / mp)
/// will be deleted on getting a row back from the continuum server.
/// </summary>
[DataMember]
public bool DeleteNoValuePromo
{
    get { return _deleteNoValuePromo; }
    set { SetProperty(ref _deleteNoValuePromo, value); }
}

/// <summary>
/// Options for the Beanstalk single use promo processor.
/// </summary>
[DataMember]
public BeanstalkOptions BeanstalkOptions { get; set; }
//--------------------------------------------------------------------------
//  Constructor
//--------------------------------------------------------------------------

/// <summary>
/// Initializes a new instance of the <see cref="PromotionOptions"/> class.
/// </summary>
public PromotionOptions()
{
    // Created up front so a new instance never exposes a null BeanstalkOptions before anything is
    // assigned or read.
    BeanstalkOptions = new BeanstalkOptions();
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
    // Fields are read in the same order Write emits them, after the base class data; reordering
    // either method alone shifts every later value in the stream.
    base.Read(reader);
    _promptToOverrideExistingPromo = reader.ReadBoolean();
    _deleteNoValuePromo = reader.ReadBoolean();
    // The nested options are read as a whole object, so a stream written by Write always restores
    // a separate instance rather than keeping the one made by the constructor.
    BeanstalkOptions = reader.ReadObject<BeanstalkOptions>();
}

/// <summary>
/// Write the values to a stream.
/// </summary>
/// <param name="writer">
/// The <see cref="IWriter"/> to write to.
/// </param>
protected override void Write(IWriter writer)
{
    // Base data must come first to match Read; adding a field means appending it here and at the
    // same position in Read.
    base.Write(writer);
    writer.WriteBoolean(_promptToOverrideExistingPromo);
    writer.WriteBoolean(_deleteNoValuePromo);
    writer.WriteObject(BeanstalkOptions);
}
}
}
