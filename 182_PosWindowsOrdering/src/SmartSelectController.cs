using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Pos.Windows.CustomControls;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;
using System.Windows;

namespace Pos.Windows.Ordering
{
	/// <summary>
	/// Class used to control the smart select behavior
	/// </summary>
	internal class SmartSelectController
	{
		/// <summary>
		/// Gets or sets the canvas of the ordering view.
		/// </summary>
		public Canvas Canvas { get; set; }

		/// <summary>
		/// Gets or sets the current smart select element.
		/// </summary>
		public int SmartSelectElement { get; set; }

		/// <summary>
		/// Gets or sets the current smart select group.
		/// </summary>
		public int SmartSelectGroup { get; set; }

		/// <summary>
		/// The smart select controller constructor.
		/// </summary>
		/// <param name="canvas">The canvas on the order window.</param>
		public SmartSelectController(Canvas canvas)
		{
			// -1 in the group or the element means no sticky selection is active.
			SmartSelectGroup = -1;
			SmartSelectElement = -1;

			Canvas = canvas;
		}

		/// <summary>
		/// This method clears the smart select properties.
		/// </summary>
		public void ClearSmartSelect()
		{
			SmartSelectGroup = -1;
			SmartSelectElement = -1;

			// Also walks the canvas buttons so that none stays shown as selected.
			this.SetSmartSelectButtonState(SmartSelectGroup, SmartSelectElement);
		}

		/// <summary>
		/// Gets the selected item of a smart select group
		/// </summary>
		/// <param name="smartItemParameters">The smart select parameters.</param>
		/// <returns>Item Id a the item to add to the order.</returns>
		public Tuple<int, bool> GetSelectedItem(SmartItemParameters smartItemParameters)
		{
			int itemId = 0;
			ClientInterface clientInterface = PosWindowsClient.ClientInterface;
			bool isDefaultItem = true;

			// if the smart select group is not a last smart group or smart select element does not match
			if (this.SmartSelectGroup == -1 || this.SmartSelectElement == -1 || this.SmartSelectGroup != smartItemParameters.SmartGroupId)
			{
				// the last smart group has no default item so just return
				if (smartItemParameters.DefaultItemId == 0)
				{
					SmartGroup group = clientInterface.SmartGroups.GetById(smartItemParameters.SmartGroupId);
					// Falls back to the generic size wording when the group id is not found.
					string smartGroupName = group == null ? UserMessages.Size : group.Name;
					PosClientMessageBox.Show(string.Format(UserMessages.SelectFirst, smartGroupName));
					// An item id of 0 with true means nothing is added and the sticky selection
					// stays as it is.
					return new Tuple<int, bool>(0, true);
				}
				itemId = smartItemParameters.DefaultItemId;
			}
			// if the smart select group is correct check the element
			else if (this.SmartSelectGroup == smartItemParameters.SmartGroupId)
			{
				// see if the smart element is one of the sub groups on our group
				SmartItemParameters.SmartItemEntry item = smartItemParameters.SmartItems.SingleOrDefault(i => i.SmartElement == this.SmartSelectElement);
				if (item != null)
				{
					itemId = item.ItemId;
					isDefaultItem = false;
				}
				// else see if the smart group has the sub group as it's last element
				else
				{
					List<PanelControl> panelControls = (from i in clientInterface.Panels.Values.Where(i => !i.IsDeleted).SelectMany(i => i.Controls.Values) where i.ControlType == PanelControlType.Button && !i.IsDeleted select i).ToList();

					// This loop only breaks and keeps no result, so it has no effect on the return
					// value.
					foreach (PanelControl panelControl in panelControls)
					{
						PanelButton panelButton = (PanelButton)panelControl;
						if (panelButton.Behavior == ButtonBehavior.SmartSelect)
						{

							SmartSelectParameters sp = SmartSelectParameters.FromXml(panelButton.BehaviorParameters);

							if (sp.SmartGroupId == smartItemParameters.SmartGroupId && sp.SmartElement == this.SmartSelectElement)
							{
								break;
							}
						}
					}

					foreach (PanelControl panelControl in panelControls)
					{
						PanelButton panelButton = (PanelButton)panelControl;
						if (panelButton.Behavior == ButtonBehavior.SmartSelect)
						{

							SmartSelectParameters sp = SmartSelectParameters.FromXml(panelButton.BehaviorParameters);

							if (sp.SmartGroupId == smartItemParameters.SmartGroupId)
							{
								bool hasSmartSelectElement = false;
								foreach (SmartItemParameters.SmartItemEntry panelButton1 in smartItemParameters.SmartItems)
								{
									if (panelButton1.SmartElement == this.SmartSelectElement)
									{
										hasSmartSelectElement = true;
										break;
									}
								}

								if (!hasSmartSelectElement)
								{
									// -1 signals that the sticky element is not offered by this
									// group's items. The sticky selection is kept.
									return new Tuple<int, bool>(-1, true);
								}
							}
						}
					}
				}
			}

			// if an item has been selected remove the sticky
			if (itemId != 0)
			{
				this.ClearSmartSelect();
			}

			return new Tuple<int, bool>(itemId, isDefaultItem);
		}

		/// <summary>
		/// Gets the name of a smart element.
		/// </summary>
		/// <param name="smartGroupId">Id of the smart group.</param>
		/// <param name="smartElement">Smart element.</param>
		/// <returns>Name of the smart element.</returns>
		public string GetSmartElementName(int smartGroupId, int smartElement)
		{
			ClientInterface clientInterface = PosWindowsClient.ClientInterface;
			// Falls back to "Element" when no active button matches the group and element.
			string smartElementName = "Element";

			List<PanelControl> panelControls = (from i in clientInterface.Panels.Values.Where(i => !i.IsDeleted).SelectMany(i => i.Controls.Values) where i.ControlType == PanelControlType.Button && !i.IsDeleted select i).ToList();

			foreach (PanelControl panelControl in panelControls)
			{
				PanelButton panelButton = (PanelButton)panelControl;
				if (panelButton.Behavior == ButtonBehavior.SmartSelect)
				{

					SmartSelectParameters sp = SmartSelectParameters.FromXml(panelButton.BehaviorParameters);

					if (sp.SmartGroupId == smartGroupId && sp.SmartElement == smartElement)
					{
						smartElementName = panelButton.Text;
						break;
					}
				}
			}

			return smartElementName;
		}

		/// <summary>
		/// Sets the current smart select group
		/// </summary>
		/// <param name="smartSelectGroup"> Group Id</param>
		public void SetSmartSelectButtonState(int smartSelectGroup, int smartSelectElement)
		{
			this.SmartSelectGroup = smartSelectGroup;
			this.SmartSelectElement = smartSelectElement;

			// Only user defined buttons with smart group behavior take part. Every child of the
			// canvas is cast to UIPanel.
			List<UserDefinedButtonControl> buttonsWithNormalSmartSelect = (from UIPanel panel in Canvas.Children
																		   from FrameworkElement uiControl in panel.UIControls
																		   where uiControl is UserDefinedButtonControl
																		   where ((IUserDefinedButtonViewModel)((UserDefinedButtonControl)uiControl).DataContext).ActionType == ButtonBehavior.SmartSelect
																		   select uiControl as UserDefinedButtonControl).ToList();

			foreach (var button in buttonsWithNormalSmartSelect)
			{
				IUserDefinedButtonViewModel viewModel = (IUserDefinedButtonViewModel)button.DataContext;
				SmartSelectParameters smartSelectParameters = SmartSelectParameters.FromXml(viewModel.ActionParameters);

				// Every smart group button is made sticky. Only the one matching both the group
				// and the element is marked selected.
				if (!viewModel.IsSticky)
				{
					viewModel.IsSticky = true;
				}

				// If this is the button for the group clicked, make it selected.
				viewModel.IsStickySelected = smartSelectParameters.SmartGroupId == this.SmartSelectGroup && smartSelectParameters.SmartElement == this.SmartSelectElement;
			}
		}
	}
}
