using Microsoft.Extensions.DependencyInjection;
using Pos.Windows.Interfaces.Factories;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Windows.Factories
{
    /// <summary>
    /// Creates button models and view models from one DI scope that lives as long as this factory.
    /// Scoped services are therefore shared by every button it creates.
    /// </summary>
    public class UserDefinedControlFactory : IUserDefinedControlFactory
    {
        private IServiceScope _scope;

        public UserDefinedControlFactory()
        {
            CreateScope();
        }

        private void CreateScope()
        {
            // Depends on PosApp.ServiceProvider already being set when the factory is built.
            _scope = PosApp.ServiceProvider.CreateScope();
        }

        public IUserDefinedButtonModel CreateUserDefinedButtonModel(PanelButton panelButton)
        {
            // GetService returns null for an unregistered type, and Initialize would then throw.
            var model = _scope.ServiceProvider.GetService<IUserDefinedButtonModel>();
            // We should not use this factory to Dispose() the model after use. We cannot infer the lifetime here, so
            // we should leave it to the caller to Dispose() the model when the caller decides the caller is finished
            // with it.
            model.Initialize(panelButton);

            return model;
        }

        public IUserDefinedButtonViewModel CreateUserDefinedButtonViewModel(IUserDefinedButtonModel model)
        {
            var viewModel = _scope.ServiceProvider.GetService<IUserDefinedButtonViewModel>();
            // We should not use this factory to Dispose() the viewModel after use.
            // We cannot infer the lifetime here, so
            // we should leave it to the caller to Dispose() the viewModel when the caller decides the caller is finished
            // with it.
            viewModel.Initialize(model);

            return viewModel;
        }
    }
}
