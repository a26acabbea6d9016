/*
 * Declares the user dialogs: picking rewards for an order's user (returning a string paired with a
 * Discount list), showing a message, and prompting for account info.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.State;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty.SessionM.Handlers.DialogBox
{
  using Discount = Pos.Loyalty.SessionM.Client.Discount;

  public interface IDialogBoxHandler
  {
    Tuple<string, List<Discount>> ShowRewardListDialog(Order order, User user);
    void Show(string message);
    LoyaltyAccountInfo PromptForAccountInfo();
  }
}
