/*
 * Holds a single ShowStandalone flag whose changes notify bindings through SetProperty.
 */
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;

namespace Pos.Windows.ViewModels
{
    public class StandaloneViewModel : ComputedBindableBase
    {
        #region Properties

        public bool ShowStandalone { get => _showStandalone; set => SetProperty(ref _showStandalone, value); }
        private bool _showStandalone;

        #endregion Properties
    }
}
