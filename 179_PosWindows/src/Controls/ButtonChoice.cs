namespace Pos.Windows.Controls
{
	/// <summary>
	/// Data for one selectable button; GroupName ties choices together for selection.
	/// </summary>
	public class ButtonChoice
	{
		#region Properties

		/// <summary>
		/// Gets or sets the text to display.
		/// </summary>
		public string AdditionalText { get; set; }

		/// <summary>
		/// Gets or sets the name of the group for which to enforce selection.
		/// </summary>
		public string GroupName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the content of a control is available.
		/// </summary>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether or no this choice is read-only.
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether or no this choice is selected.
		/// </summary>
		public bool IsSelected { get; set; }

		/// <summary>
		/// Gets or sets the text to display.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// Gets or sets a custom object.
		/// </summary>
		public object Tag { get; set; }

		public string UpperRightText { get; set; }

		public string BottomCenterText { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ButtonChoice" /> class.
		/// </summary>
		public ButtonChoice()
		{
			// Enabled by default so a choice built with object initializers is usable unless
			// disabled explicitly.
			this.IsEnabled = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ButtonChoice" /> class.
		/// </summary>
		/// <param name="label">The text to display.</param>
		/// <param name="tag">A custom object.</param>
		/// <param name="groupName">The name of the group for which to enforce selection.</param>
		/// <param name="isEnabled">A value indicating whether or not this choice is enabled.</param>
		/// <param name="isReadOnly">A value indicating whether or not this choice is read-only.</param>
		/// <param name="isSelected">A value indicating whether or not this choice is selected.</param>
		/// <param name="additionalText"> A subset string to the main label </param>
		public ButtonChoice(string label,
			object tag,
			string groupName = null,
			bool isEnabled = true,
			bool isReadOnly = false,
			bool isSelected = false,
			string additionalText = null)
		{
			this.AdditionalText = additionalText;
			this.GroupName = groupName;
			this.IsEnabled = isEnabled;
			this.IsSelected = isSelected;
			this.IsReadOnly = isReadOnly;
			this.Label = label;
			this.Tag = tag;
		}

		/// <summary>
		/// Overload that also sets the corner and bottom texts. With a null tag, a call passing
		/// three strings plus a tag picks this overload rather than the one with groupName.
		/// </summary>
		public ButtonChoice(string label,
			string upperRightText,
			string bottomCenterText,
			object tag,
			string groupName = null,
			bool isEnabled = true,
			bool isReadOnly = false,
			bool isSelected = false,
			string additionalText = null)
		{
			this.AdditionalText = additionalText;
			this.GroupName = groupName;
			this.IsEnabled = isEnabled;
			this.IsSelected = isSelected;
			this.IsReadOnly = isReadOnly;
			this.Label = label;
			this.UpperRightText = upperRightText;
			this.BottomCenterText = bottomCenterText;
			this.Tag = tag;
		}

		#endregion
	}
}
