/*
 * Places a lane preview on a canvas: the constructor creates the view model, then assigning
 * SourceControl copies the source's size, position and background onto this control. Left and Top
 * read and write the source itself; the canvas position is copied again only when SourceControl is
 * assigned. Becoming visible reloads orders in the view model, and UpdateCards re-renders the card
 * list.
 */
using Pos.Windows.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows.Controls
{
	public partial class LanePreviewPanelView : IUIControl
	{
		#region Members

		private LanePreview _sourceControl;

		#endregion Members

		#region Constructors

		public LanePreviewPanelView(LanePreview lanePreview)
		{
			InitializeComponent();
			DataContext = new LanePreviewPanelViewModel(this);
			// Going through the setter runs BindVisualAttributes for the initial layout.
			SourceControl = lanePreview;
		}

		#endregion Constructors

		#region Properties

		public LanePreview SourceControl
		{
			get { return _sourceControl; }
			set
			{
				_sourceControl = value;
				BindVisualAttributes();
			}
		}

		public short Left
		{
			get { return _sourceControl.Left; }
			set { _sourceControl.Left = value; }
		}

		public short Top
		{
			get { return _sourceControl.Top; }
			set { _sourceControl.Top = value; }
		}

		public UIPanel ParentPanel { get; set; }

		public System.Windows.Media.Brush Background
		{
			// A new brush is built from the source's color on each read.
			get { return Syrator.Windows.Utility.ConvertToBrush(SourceControl.BackgroundColor.ToColor()); }
		}

		#endregion Properties

		#region Methods

		private void BindVisualAttributes()
		{
			Width = SourceControl.Width;
			Height = SourceControl.Height;
			SetValue(Canvas.LeftProperty, (double)SourceControl.Left);
			SetValue(Canvas.TopProperty, (double)SourceControl.Top);
			SetValue(BackgroundProperty, Background);
		}

		public void UpdateCards()
		{
			OrderCardListBox.Items.Refresh();
			OrderCardListBox.UpdateLayout();
		}

		private void BaseUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var vm = (LanePreviewPanelViewModel)DataContext;
			// Orders reload only when the panel turns visible, not when it is hidden.
			if (IsVisible)
				vm.UpdateOrders();
		}

		#endregion Methods
	}
}
