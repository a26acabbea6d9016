/*
 * Shows a tooltip whose text and visibility come from an IButtonToolTipViewModel held in its
 * DataContext. The constructor subscribes to DataContext changes, and both that handler and
 * template application run Initialize, which takes the view model, places the tooltip at the mouse
 * and binds Visibility and Content to it. Dispose detaches the DataContext handler and may be
 * called only once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Pos.Windows.Interfaces.Controls;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Common.Mvvm.Helpers;
using System.Windows.Input;

namespace Pos.Windows.CustomControls
{
    public class ButtonToolTipControl : ToolTip, IButtonToolTipControl, IDisposable
    {
        private bool _isDisposed;
        private IButtonToolTipViewModel _toolTipViewModel;

        public void Dispose()
        {
            // A second call throws ObjectDisposedException instead of being ignored.
            if (_isDisposed)
            {
                throw new ObjectDisposedException("ButtonToolTipControl");
            }

            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path (isDisposing true) does work: it detaches the handler added in the
        /// constructor, so later DataContext changes no longer re-run Initialize.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            // The handler is subscribed in the constructor and removed here.
            if (isDisposing)
            {
                // Clear external events
                DataContextChanged -= OnDataContextChanged;
            }
        }
        private void Initialize()
        {
            // With a null DataContext nothing happens, so a view model stored earlier and its
            // bindings stay in place.
            if (DataContext != null)
            {
                // Direct cast: a DataContext of any other type throws InvalidCastException here.
                _toolTipViewModel = (IButtonToolTipViewModel)DataContext;

                Placement = PlacementMode.Mouse;
                SetCustomBindings();
            }
        }

        public ButtonToolTipControl()
        {
            DataContextChanged += OnDataContextChanged;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Initialize();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Initialize();
        }

        #region IButtonToolTipControl Properties

        object IButtonToolTipControl.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        bool IButtonToolTipControl.IsOpen
        {
            get { return IsOpen; }
            set { IsOpen = value; }
        }

        Visibility IButtonToolTipControl.Visibility
        {
            get { return Visibility; }
            set { Visibility = value; }
        }
        #endregion

        #region Bindings

        private void SetCustomBindings()
        {
            // Initialize calls this only after storing the view model, so this is a guard for
            // other callers.
            if (_toolTipViewModel == null) return;

            // Standard WPF converter: true maps to Visible and false to Collapsed.
            var booleanToVisibilityConverter = new BooleanToVisibilityConverter();

            // The view model's IsVisible path is bound to the tooltip's Visibility, and
            // ToolTipText is bound to its Content.
            BindingHelper.SetBindingWithConverter("IsVisible", VisibilityProperty, _toolTipViewModel, this, booleanToVisibilityConverter);
            BindingHelper.SetBasicBinding("ToolTipText", ContentProperty, _toolTipViewModel, this);

        }

        #endregion
    }
}
