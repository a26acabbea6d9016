using Pos.State;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Windows.Interfaces.Factories
{
    /// <summary>
    /// The contract of a user defined control factory class.
    /// </summary>
    public interface IUserDefinedControlFactory
    {
        #region Public Methods

        /// <summary>
        /// Returns an instance of the IUserDefinedButtonModel interface containing all
        /// of the properties required to generate the UI representation of a PanelButton.
        /// </summary>
        /// <param name="panelButton"></param>
        /// <returns></returns>
        IUserDefinedButtonModel CreateUserDefinedButtonModel(PanelButton panelButton);

        /// <summary>
        /// Returns an instance of the IUserDefinedButtonViewModel interface containing all
        /// of the data required to perform the action associated with a PanelButton displayed
        /// on screen.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        IUserDefinedButtonViewModel CreateUserDefinedButtonViewModel(IUserDefinedButtonModel model);

        #endregion
    }
}
