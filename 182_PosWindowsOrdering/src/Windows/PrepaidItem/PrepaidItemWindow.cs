using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pos.Hardware.Devices;
using Pos.PrepaidItems;
using Pos.Settings;
using Pos.Windows.Ordering.Resources;

namespace Pos.Windows.Ordering.Windows.PrepaidItem
{
    /// <summary>
    /// Asks for a prepaid card to be swiped; its view model preauthorizes the swiped card and
    /// closes the window, or shows why it could not. The window shows the view model's message and
    /// a Cancel button, and hands the card reader's swipes to the view model while it is open.
    /// </summary>
    public class PrepaidItemWindow : PosBaseWindow
    {
        public PrepaidItemWindowViewModel ViewModel { get; }

        public PrepaidItemWindow(Window owner, ILocationSettings settings, IPrepaidItemProcessor prepaidItemProcessor, ISet<string> validSkus)
        {
            Owner = owner;
            ViewModel = new PrepaidItemWindowViewModel(this, settings.Options.PrepaidItem.Processor, prepaidItemProcessor, validSkus);
            DataContext = ViewModel;

            var message = new TextBlock { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(20) };
            message.SetBinding(TextBlock.TextProperty, nameof(PrepaidItemWindowViewModel.Message));
            var cancel = new Button { Content = UserMessages.Cancel, MinWidth = 120, Margin = new Thickness(20), HorizontalAlignment = HorizontalAlignment.Center };
            cancel.SetBinding(Button.CommandProperty, nameof(PrepaidItemWindowViewModel.CancelCommand));
            var panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(message);
            panel.Children.Add(cancel);
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Loaded += (sender, e) => DeviceManager.SubscribeMagStripeReader(this, ViewModel.OnMagStripeRead);
        }

        protected override void OnClosed(EventArgs e)
        {
            // A closed prompt no longer takes swipes.
            DeviceManager.UnsubscribeMagStripeReader();
            base.OnClosed(e);
        }
    }
}
