namespace Pos.Settings
{
  /// <summary>
  /// This interface represents the relatively small subset of ILocationSettings
  /// properties that are actually needed to perform order calculation or validation.  By 
  /// defining this interface and then passing an instance of it to the static methods in
  /// the <see cref="OrderCalculation"/> and <see cref="OrderValidation"/> classes in Pos.Transaction,
  /// all of that code can be shared between one or more Intel x86 bits of code as well as the
  /// .NET CF executables for nitro. Pass an instance of this interface to those methods that implement the interface. 
  /// </summary>
  public interface ILocationSettingsForOrderCalculationAndValidation
  {
    /// <summary>
    /// Each property matches one on ILocationSettings by name and type, so a class implementing
    /// both can satisfy them with one set of properties. Adding a member here forces every
    /// implementer to add it too.
    /// </summary>
    Charities Charities { get; set; }
    DayParts DayParts { get; set; }
    Destinations Destinations { get; set; }
    Discounts Discounts { get; set; }
    ItemGroups ItemGroups { get; set; }
    Items Items { get; set; }
    MenuItems MenuItems { get; set; }
    ModifierCodes ModifierCodes { get; set; }
    ModifierGroups ModifierGroups { get; set; }
    Pos.Options Options { get; set; }
    PriceChanges PriceChanges { get; set; }
    PriceLevels PriceLevels { get; set; }
    PrinterGroups PrinterGroups { get; set; }
    Promotions Promotions { get; set; }
    RevenueCenters RevenueCenters { get; set; }
    ScheduledEvents ScheduledEvents { get; set; }
    Sections Sections { get; set; }
    Surcharges Surcharges { get; set; }
    Taxes Taxes { get; set; }
    Tenders Tenders { get; set; }
    Pos.Clients.Terminals Terminals { get; set; }

    /// <summary>
    /// Provide a way for the implementer of the interface to return the entire ILocationSettings instance.
    /// </summary>
    ILocationSettings GetLocationSettings();
  }
}
