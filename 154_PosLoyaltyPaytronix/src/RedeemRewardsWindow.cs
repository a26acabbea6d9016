/*
 * Presents a modal checklist built from Rewards and reports the checked rewards. The IsSelected
 * flags on Rewards hold the state: each check box writes its reward's flag on click, and
 * SelectedRewards reads the flags back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrator.Gift.Paytronix.Structures;
using Syrator.Windows;
using Pos.Windows;

namespace Pos.Loyalty.Paytronix
{
	/// <summary>
	/// Lists the card's rewards, one check box per row; Done closes with true, Cancel with false.
	/// SelectedRewards gives the reward of each checked row.
	/// </summary>
	public class RedeemRewardsWindow : PosBaseWindow
	{
		public RedeemRewardsWindow()
		{
			Title = "Redeem Rewards";
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			SizeToContent = SizeToContent.WidthAndHeight;
			Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
			// The rows are built once, on load, so Rewards must be filled between construction and
			// showing. Changes made later are not displayed.
			Loaded += (s, e) => Content = BuildContent();
		}

		public List<RewardBinder> Rewards { get; set; } = new List<RewardBinder>();

		/// <summary>
		/// Reads the flags, not the check boxes, so rewards preselected in Rewards count even if
		/// never clicked. Cancel does not clear any flags.
		/// </summary>
		public List<rewardPoint> SelectedRewards => Rewards.Where(i => i.IsSelected).Select(i => i.RewardPoint).ToList();

		private UIElement BuildContent()
		{
			var rows = new StackPanel { Margin = new Thickness(10) };
			foreach (var reward in Rewards)
			{
				// A reward with an expiration date shows that date after its name in the short
				// date pattern of the current culture.
				var row = new CheckBox
				{
					Content = reward.ExpirationDate.HasValue ? $"{reward.RewardName} ({reward.ExpirationDate.Value:d})" : reward.RewardName,
					IsChecked = reward.IsSelected,
					Margin = new Thickness(5)
				};
				var current = reward;
				// An indeterminate box and an unchecked box both count as not selected.
				row.Click += (s, e) => current.IsSelected = row.IsChecked == true;
				rows.Children.Add(row);
			}

			var done = new Button { Content = "Done", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
			done.Click += (s, e) => DialogResult = true;
			var cancel = new Button { Content = "Cancel", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
			cancel.Click += (s, e) => DialogResult = false;
			var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			commands.Children.Add(done);
			commands.Children.Add(cancel);

			var content = new StackPanel();
			// The rows scroll once they pass 600 units high, so Done and Cancel stay on screen.
			content.Children.Add(new ScrollViewer { Content = rows, MaxHeight = 600 });
			content.Children.Add(commands);
			return content;
		}
	}
}
