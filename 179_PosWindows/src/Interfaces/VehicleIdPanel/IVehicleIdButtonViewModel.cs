using System.Windows.Media;

namespace Pos.Windows.Interfaces.VehicleIdPanel
{
    /// <summary>
    /// The vehicle button.
    /// </summary>
    public interface IVehicleIdButtonViewModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the GroupName.
        /// </summary>
        string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the BackgroundColor.
        /// </summary>
        Color BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the TextColor.
        /// </summary>
        Color TextColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the button is selected.
        /// </summary>
        bool Selected { get; set; }
    }
}
