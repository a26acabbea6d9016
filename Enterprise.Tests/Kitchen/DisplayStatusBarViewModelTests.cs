/*
 * Checks how DisplayStatusBarViewModel turns its model's values into status bar texts when the
 * model raises PropertyChanged. Shown texts get a " - " prefix, while a blank override name or
 * split screen gives an empty string. Create attaches a handler that records every property name
 * the view model raises, so the tests can check which texts were announced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.ViewModel;
using Xunit;

namespace Enterprise.Tests.Kitchen
{
    /// <summary>
    /// The kitchen display's status bar: the view model follows its model and raises the texts
    /// the bar binds to.
    /// </summary>
    public class DisplayStatusBarViewModelTests
    {
        private sealed class StatusBarModel : IDisplayStatusBarModel
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public string AverageBumpTimeText { get; set; }
            public bool IsLoadBalancingEnabled { get; set; }
            public string LoadBalancingOverrideName { get; set; }
            public bool ShowAverageBumpTime { get; set; }
            public string DisplayName { get; set; }
            public bool IsSplitScreenEnabled { get; set; }
            public string VersionText { get; set; }

            public void UpdateProperties()
            {
            }

            /// <summary>
            /// Lets a test fire the model's change notification by hand, since the model's setters
            /// raise nothing.
            /// </summary>
            public void Raise(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static (DisplayStatusBarViewModel, List<string>) Create(StatusBarModel model)
        {
            var viewModel = new DisplayStatusBarViewModel(NullLogger<IDisplayStatusBarViewModel>.Instance, model);
            var raised = new List<string>();
            viewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            return (viewModel, raised);
        }

        [Fact]
        public void ModelBumpTimeAndOverrideReachTheBarTexts()
        {
            // Both features are on, so each text should reach the bar with its prefix, for example
            // 3:42 becoming " - 3:42".
            var model = new StatusBarModel { ShowAverageBumpTime = true, AverageBumpTimeText = "3:42", IsLoadBalancingEnabled = true, LoadBalancingOverrideName = "Grill" };
            var (viewModel, raised) = Create(model);

            // Each notification makes the view model refresh the matching bar text and raise its
            // own change for it, which the raised list records.
            model.Raise(nameof(IDisplayStatusBarModel.AverageBumpTimeText));
            model.Raise(nameof(IDisplayStatusBarModel.LoadBalancingOverrideName));

            Assert.Equal(" - 3:42", viewModel.AverageBumpTimeText);
            Assert.Equal(" - Grill", viewModel.LoadBalancingOverrideNameText);
            Assert.Contains(nameof(IDisplayStatusBarViewModel.AverageBumpTimeText), raised);
            Assert.Contains(nameof(IDisplayStatusBarViewModel.LoadBalancingOverrideNameText), raised);
        }

        [Fact]
        public void SplitScreenAndBlankOverrideHideTheTexts()
        {
            // The override name is only whitespace, which counts as blank and hides its text.
            var model = new StatusBarModel { ShowAverageBumpTime = true, AverageBumpTimeText = "3:42", IsLoadBalancingEnabled = true, LoadBalancingOverrideName = "  " };
            var (viewModel, _) = Create(model);

            model.Raise(nameof(IDisplayStatusBarModel.AverageBumpTimeText));
            model.Raise(nameof(IDisplayStatusBarModel.LoadBalancingOverrideName));
            Assert.Equal(string.Empty, viewModel.LoadBalancingOverrideNameText);

            // No notification follows this change, so the empty average bump time shows that the
            // view model reads IsSplitScreenEnabled from the model when the getter runs.
            model.IsSplitScreenEnabled = true;
            Assert.Equal(string.Empty, viewModel.AverageBumpTimeText);
        }
    }
}
