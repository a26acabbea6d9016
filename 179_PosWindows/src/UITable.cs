using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// A table on a floor-plan panel: its shape in the PanelTable's colour with the table's name,
    /// turned by the PanelTable's rotation. A click selects it (unless read-only, as in the party
    /// list) and raises OnTableClick; a selected table is drawn in the seat colour.
    /// </summary>
    public class UITable : BaseUserControl, IUIControl
    {
        private readonly Border _shape = new Border();
        private bool _isSelected;

        public UITable(PanelTable sourceControl)
        {
            SourceControl = sourceControl;
            Width = sourceControl.Width;
            Height = sourceControl.Height;
            SetValue(Canvas.LeftProperty, (double)sourceControl.Left);
            SetValue(Canvas.TopProperty, (double)sourceControl.Top);
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = new RotateTransform(sourceControl.Rotation);

            var table = PosWindowsClient.ClientInterface?.Settings?.Tables.GetById(sourceControl.TableId);
            var name = new TextBlock
            {
                Text = table?.Name ?? string.Empty,
                Foreground = sourceControl.TextColor.ToColor().ConvertToBrush(),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            if (sourceControl.Font != null)
            {
                name.FontFamily = new FontFamily(sourceControl.Font.Name);
                name.FontSize = sourceControl.Font.Size;
            }

            _shape.CornerRadius = new CornerRadius((table?.Shape == TableShapes.Round || table?.Shape == TableShapes.Circle) ? Math.Min(sourceControl.Width, sourceControl.Height) / 2.0 : sourceControl.CornerRadius);
            _shape.Child = name;
            Content = _shape;
            ShowSelection();

            MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        public event EventHandler OnTableClick;

        public bool IsReadOnly { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                ShowSelection();
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public UIPanel ParentPanel { get; set; }

        public PanelTable SourceControl { get; }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsReadOnly)
            {
                return;
            }

            // Listeners first clear the other selections, then this table is selected.
            OnTableClick?.Invoke(this, EventArgs.Empty);
            IsSelected = true;
        }

        private void ShowSelection()
        {
            _shape.Background = (_isSelected ? SourceControl.SeatColor : SourceControl.Color).ToColor().ConvertToBrush();
        }
    }
}
