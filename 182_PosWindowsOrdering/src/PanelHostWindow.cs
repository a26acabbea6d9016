/*
 * Hosts one configured POS panel in a borderless, taskbar-less modal window whose translucent
 * black background dims whatever lies behind it. The panel's UI is placed on a canvas at the
 * panel's stored position and size, and a panel can be bound either as an object or by id. Button
 * clicks from the panel arrive through IControlClickHandler and are routed to overridable Delete,
 * Done and Cancel handlers. Closing is gated by a flag: Done and Cancel raise it and set
 * DialogResult, while a native system-menu close request lowers it so the Closing handler cancels
 * that close.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

using Pos.Windows.Interfaces;

using Syrator.Windows;

namespace Pos.Windows.Ordering
{
   /// <summary>
   /// Base class for a window that contains and embeds a standard panel.
   /// </summary>
   public class PanelHostWindow : PosBaseWindow, IControlClickHandler
   {
      public PanelHostWindow()
      {
         // Manual startup lets the explicit Left and Top set by BindPanel and ShowDialog take
         // effect instead of WPF choosing a position.
         WindowStartupLocation = WindowStartupLocation.Manual;
         WindowStyle = WindowStyle.None;
         ShowInTaskbar = false;
         ResizeMode = ResizeMode.NoResize;
         // Alpha 0x66 over black RGB gives a partly transparent black fill, so the window area
         // around the panel shows the owner dimmed.
         Background = new SolidColorBrush(Color.FromArgb(0x66, 0x00, 0x00, 0x00)); // Fade back out
         Content = _container;

         // Handle close button
         Closing += PanelHostWindow_Closing;
         // The message hook needs a native window handle, which exists by the time Loaded fires.
         Loaded += PanelHostWindow_Loaded;
      }

      public PanelHostWindow(Pos.Panel panel) : this()
      {
         BindPanel(panel);
      }

      public PanelHostWindow(int panelId) : this()
      {
         BindPanel(panelId);
      }

      protected void BindPanel(int panelId)
      {
         // The id is resolved through the client interface's panel list, and whatever comes back,
         // including null, goes to BindPanel unchanged.
         Pos.Panel panel = ((Pos.Settings.LocationSettings)PosWindowsClient.ClientInterface).Panels.GetById<Pos.Panel>(panelId);
         BindPanel(panel);
      }

      protected void BindPanel(Pos.Panel panel)
      {
         _panel = panel;
         // A null panel leaves the window empty, with no UI panel built.
         if (_panel != null)
         {
            // These absolute coordinates stay in effect only until ShowDialog with an owner
            // replaces them with owner-relative ones.
            Left = _panel.Left;
            Top = _panel.Top;
            Width = _panel.Width;
            Height = _panel.Height;
            _uiPanel = UIPanel.Create(_panel, this, 0, null, null);
            _uiPanel.Visibility = Visibility.Visible;
            _container.Children.Add(_uiPanel);
            _uiPanel.BuildLogicalTree();
         }
      }

      protected internal T GetPanelUIControl<T>()
      {
         return _uiPanel.GetControl<T>();
      }

      protected internal System.Collections.Generic.List<T> GetPanelUIControls<T>()
      {
         if (_uiPanel != null)
         {
            return _uiPanel.GetControls<T>();
         }

         // With no bound panel, callers get an empty list rather than null, so they can iterate
         // the result without a check.
         return new System.Collections.Generic.List<T>();
      }

      #region IControlClickHandler Members

      bool IControlClickHandler.ProcessControlClick(Pos.PanelControl control)
      {
         // Only button controls are handled here; returning false tells the caller that other
         // control types were not handled.
         if (control.ControlType == PanelControlType.Button)
         {
            OnButtonClick(control as PanelButton);
            return true;
         }

         return false;
      }

      void IControlClickHandler.ProcessControlEvent(ButtonBehavior behavior, string parametersText)
      {
      }

      #endregion

      #region View Events

      protected internal virtual void OnButtonClick(PanelButton button)
      {
         // Behaviors other than Delete, Done and Cancel are ignored unless a subclass overrides
         // this method.
         switch (button.Behavior)
         {
            case ButtonBehavior.Delete:
               OnDelete();
               break;

            case ButtonBehavior.Done:
               OnDone();
               break;

            case ButtonBehavior.Cancel:
               OnCancel();
               break;
         }
      }

      protected internal virtual void OnDelete()
      {
      }

      internal virtual void OnCancel()
      {
         // The flag is raised before DialogResult is set because setting DialogResult starts the
         // close, and the Closing handler reads the flag at that moment.
         _isAllowedToClose = true;
         DialogResult = false;
      }

      protected virtual void OnDone()
      {
         _isAllowedToClose = true;
         DialogResult = true;
      }

      private void PanelHostWindow_Closing(object sender, CancelEventArgs e)
      {
         // The flag starts true, so closing is blocked only after a system-menu close request has
         // cleared it, and stays blocked until Done or Cancel sets it again.
         e.Cancel = !_isAllowedToClose;
      }

      private void PanelHostWindow_Loaded(object sender, RoutedEventArgs e)
      {
         HwndSource source = HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
         source.AddHook(WndProc);
      }

      #endregion

      internal bool ShowDialog()
      {
         // The owner is the currently active POS base window and may be null.
         return ShowDialog(WindowHelper.ActiveWindow<PosBaseWindow>());
      }

      internal bool ShowDialog(Window owner)
      {
         Owner = owner;

         if (owner != null)
         {
            // Panel coordinates are treated as offsets inside the owner: an owner at (100, 50)
            // with a panel at (20, 30) puts the window at (120, 80). Without a panel, the window
            // takes the owner's position and actual size.
            Left = owner.Left + (_panel?.Left ?? 0);
            Top = owner.Top + (_panel?.Top ?? 0);
            Width = _panel?.Width ?? owner.ActualWidth;
            Height = _panel?.Height ?? owner.ActualHeight;
         }

         // No PosBase so have to hardcode an init pos
         else
         {
            Left = 0;
            Top = 0;
            Width = 1024D;
            Height = 768D;
         }

         // A null DialogResult, as when the window closes without Done or Cancel, is returned as
         // false.
         return base.ShowDialog().GetValueOrDefault();

      }

      #region Private Properties

      private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
      {
         // Receive the native event to be able to handle the System Menu Close button being clicked
         if (msg == WM_SYSCOMMAND && wParam.ToInt32() == SC_CLOSE)
         {
            // Clearing the flag makes the Closing handler cancel the close that this system
            // command is about to start; handled stays false, so the message still reaches WPF.
            _isAllowedToClose = false;
         }

         return IntPtr.Zero;
      }

      /// <summary>
      /// The Win32 message id for system commands, and the close command code carried in that
      /// message's wParam.
      /// </summary>
      private const int WM_SYSCOMMAND = 0x112;
      private const int SC_CLOSE = 0xF060;

      private readonly Canvas _container = new Canvas();
      private Pos.Panel _panel;
      protected Pos.Windows.UIPanel _uiPanel;
      private bool _isAllowedToClose = true;
      #endregion
   }
}
