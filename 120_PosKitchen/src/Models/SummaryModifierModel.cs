/*
 * Holds one modifier's description as a bindable property, with only a logger supplied at
 * construction.
 */
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    public class SummaryModifierModel : ComputedBindableBase, ISummaryModifierModel
    {
        private string _description;
        private ILogger<ISummaryModifierModel> _logger;

        /// <summary>
        /// The description of the modifier.
        /// </summary>
        public string Description
        {
            get => _description;
            // Unlike the item modifier model, the setter is public, so callers assign the
            // description directly rather than through an initialize step.
            set => SetProperty(ref _description, value);
        }

        public SummaryModifierModel(ILogger<ISummaryModifierModel> logger)
        {
            _logger = logger;
        }
    }
}
