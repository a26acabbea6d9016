using System.Collections.ObjectModel;

namespace Pos.Windows.Interfaces.VehicleIdPanel
{
    /// <summary>
    /// The vehicle id container view model.
    /// </summary>
    public interface IVehicleIdContainerViewModel
    {
        /// <summary>
        /// One button per quick name.
        /// </summary>
        ObservableCollection<IVehicleIdButtonViewModel> QuickNameButtonViewModels { get; set; }
    }
}
