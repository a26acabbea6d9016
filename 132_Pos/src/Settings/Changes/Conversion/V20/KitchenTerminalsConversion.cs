/*
 * Mirrors non-register terminal items into kitchen-view items under the changeset's KitchenViews
 * target. For a terminal that already has a primary kitchen view in the settings, an edit becomes
 * an edit of that view and any other item type becomes its delete. For a terminal without one, a
 * new view id is allocated, written back to the terminal item as PrimaryKitchenViewId, and used
 * for a new view. Display properties and child targets on the terminal item are copied into the
 * view item, and the KitchenViews target is created and appended to the changeset when it is
 * missing.
 */
using System;
using System.Linq;
using Pos.Clients;

namespace Pos.Settings.Changes.Conversion.V20
{
    public class KitchenTerminalsConversion : ChangesetConversion
    {
        public KitchenTerminalsConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset) : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();
            if (_settings == null || _changeset == null)
            {
                return;
            }
            UpdateKitchenViews(item);
        }

        private void UpdateKitchenViews(Item item)
        {
            if (!(item is ParentItem discriminator))
            {
                return;
            }

            Item newKitchenViewItem;

            int terminalId = 0;
            int primaryKitchenViewId = 0;

            Properties properties = new Properties();

            var terminalIdnt = discriminator.Properties.FirstOrDefault(i => i.Name == "Id")?.Value;
            // A missing or non-numeric Id leaves terminalId at 0, which skips all the work below.
            int.TryParse(terminalIdnt, out terminalId);

            // A new register item returns through the else branch. Every other item is checked
            // against the settings and the changeset, so existing registers, and registers added
            // in this same changeset, are skipped too.
            if (item.Type != ItemType.New || !((NewItem)item).NewItemType.Equals(TerminalType.Register.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                var existingTerminal = _settings.Terminals.Values?.FirstOrDefault(i => i.Id == terminalId);
                if (existingTerminal?.TerminalType == Pos.Clients.TerminalType.Register)
                {
                    return;
                }

                // Looks through the children of every Terminals target in the changeset. A new
                // item with the same Id and a Register type, compared ignoring case, means the
                // item being converted belongs to a register.
                var terminalSection = _changeset.Items.Where(i => (i as TargetItem)?.Name == "Terminals")?.SelectMany(i => (i as TargetItem)?.Children);
                if (terminalSection?.FirstOrDefault(x => x.Type == ItemType.New && ((NewItem)x).Properties?.FirstOrDefault(j => j.Name == "Id" && j.Value == terminalId.ToString()) != null &&
                        ((NewItem)x).NewItemType.Equals(TerminalType.Register.ToString(), StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (terminalId != 0)
            {
                //To support adding a Kitchen view if a master doesn't exist when the kitchen terminal gets created

                TargetItem Ktargrt = CreateKitchenViewTargetItem();

                // Unlike the lookup above, deleted terminals are skipped here, so a deleted
                // terminal gives primaryKitchenViewId 0 and takes the new-view path. A
                // non-register terminal found here is treated as a KitchenTerminal.
                var terminal = _settings.Terminals?.FirstOrDefault(t => t.Value.Id == terminalId && !t.Value.IsDeleted).Value;

                if (terminal?.TerminalType == Pos.Clients.TerminalType.Register) return;

                if (terminal != null)
                {
                    primaryKitchenViewId = ((KitchenTerminal)terminal).PrimaryKitchenViewId;
                }

                //If kitchen Does not exist add a new one
                if (!primaryKitchenViewId.Equals(0))
                {
                    properties.Add(new Property("Id", primaryKitchenViewId.ToString()));
                    newKitchenViewItem = item.Type != ItemType.Edit ? new DeleteItem(properties) : (Item)new EditItem(properties);
                } else
                {
                    int newId = 0;
                    // Example: if GetNextId returns 8, the first new view gets 8 and the next one
                    // gets 9, because _maxId now holds 8. This keeps ids distinct across items in
                    // one run before the settings know about them.
                    newId = _maxId > 0 ? _maxId + 1 : _settings.KitchenViews.GetNextId();
                    properties.Add(new Property("Id", newId.ToString()));

                    _maxId = newId;

                    discriminator.Properties?.Add(new Property("PrimaryKitchenViewId", newId.ToString()));

                    newKitchenViewItem = new NewItem(properties);
                }

                // The same Property objects as on the terminal item are added, not copies, and
                // they go into a delete item as well.
                var kVProps = discriminator.Properties?.Where(i =>
                    i.Name == "ItemNameDisplayMode" ||
                    i.Name == "QueueId" ||
                    i.Name == "Name");

                if (kVProps != null)
                {
                    foreach (var prop in kVProps)
                    {
                        properties.Add(prop);
                    }
                }

                // Child targets from the terminal item are copied only into new or edited views,
                // never into a delete, and they stay on the terminal item too.
                if (newKitchenViewItem.Type != ItemType.Delete)
                
                {
                    foreach (var c in discriminator.Children)
                    {
                        if (c is TargetItem child)
                        {
                            if (child.Name == "OrderCardBackgroundColor" ||
                                child.Name == "OrderCardBorderColor" ||
                                child.Name == "OrderCardRecalledBorderColor" ||
                                child.Name == "BumpNumberColor" ||
                                child.Name == "BumpNumberFont" ||
                                child.Name == "BumpNumberOpacity" ||
                                child.Name == "ColumnCount" ||
                                child.Name == "DestinationFont" ||
                                child.Name == "DisplayMode" ||
                                child.Name == "EditedItemsColor" ||
                                child.Name == "EditingItemsColor" ||
                                child.Name == "MustFireItems" ||
                                child.Name == "OrderItemFont" ||
                                child.Name == "RowCount" ||
                                child.Name == "ShowAvgTicketTimeForCurrentDayPart" ||
                                child.Name == "ShowDestinationInHeader" ||
                                child.Name == "ShowEmployeeNameOnOrder" ||
                                child.Name == "ShowOrderTotal" ||
                                child.Name == "ShowSeatInformation" ||
                                child.Name == "SkipLineBetweenItems" ||
                                child.Name == "ModifierItemColor" ||
                                child.Name == "SentItemColor" ||
                                child.Name == "SubsequentSendTextIndication" ||
                                child.Name == "HeldItemColor" ||
                                child.Name == "VoidedItemColor" ||
                                child.Name == "UnsentItemColor")
                            {
                                ((ParentItem)newKitchenViewItem).Children.Add(child);
                            }
                        }
                    }
                }

                // A view is added only when it carries more than its Id. A terminal item with none
                // of the copied properties or children adds no view, even though a new id may
                // already have been written back and recorded in _maxId.
                if (((ParentItem)newKitchenViewItem).Properties.Count > 1 || ((ParentItem)newKitchenViewItem).Children.Count > 0)
                {
                    Ktargrt.Children.Add(newKitchenViewItem);
                    // Once a fresh target has been appended, later calls find it by name and add
                    // to it instead of creating another.
                    if (_isNewTargetItem)
                        _changeset.Items.Add(Ktargrt);
                }
            }
        }

        private TargetItem CreateKitchenViewTargetItem()
        {
            var Ktargrt = (TargetItem)_changeset.Items.FirstOrDefault(x => x.Type == ItemType.Target && ((TargetItem)x).Name.Equals("KitchenViews"));
            _isNewTargetItem = false;
            if (Ktargrt == null)
            {
                _isNewTargetItem = true;
                Ktargrt = new TargetItem("KitchenViews");
                Ktargrt.Children = new Items();
            }
            return Ktargrt;
        }

        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        /// <summary>
        /// Never reset in this class, so it carries over to every later Execute on the same
        /// instance.
        /// </summary>
        private int _maxId = 0;
        [ThreadStatic]
        private static ILocationSettings _settings;
        [ThreadStatic]
        private static Changeset _changeset;
        private bool _isNewTargetItem;
    }
}
