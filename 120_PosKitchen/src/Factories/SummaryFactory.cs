/*
 * Resolves summary item and modifier models from the application service provider. Unlike the
 * other factories, it calls no Initialize, so the models come back as the container builds them.
 */
using Microsoft.Extensions.DependencyInjection;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Windows;

namespace Pos.Kitchen.Factories
{
    public class SummaryFactory : ISummaryFactory
    {
        #region Public Methods

        public ISummaryItemModel CreateSummaryItemModel()
        {
            return PosApp.ServiceProvider.GetService<ISummaryItemModel>();
        }

        public ISummaryModifierModel CreateSummaryModifierModel()
        {
            return PosApp.ServiceProvider.GetService<ISummaryModifierModel>();
        }
        #endregion
    }
}
