/*
 * Keeps lists of user-defined button controls by string key, with one lock around every add, clear
 * and lookup so calls from several threads don't interleave. Add replaces any list already stored
 * under the key. A lookup that finds its key detaches each cached button from the panel that holds
 * it, so the caller can put the same control instances into a new panel.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Pos.Windows.CustomControls;

namespace Pos.Windows.Caching
{
    public class PanelButtonsCache
    {
        private readonly Dictionary<string, List<UserDefinedButtonControl>> _cache = new Dictionary<string, List<UserDefinedButtonControl>>();
        private readonly object _lock = new object();

        public void Add(string key, List<UserDefinedButtonControl> buttons)
        {
            lock (_lock)
            {
                if (_cache.ContainsKey(key))
                {
                    _cache[key] = buttons;
                }
                else
                {
                    _cache.Add(key, buttons);
                }
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _cache.Clear();
            }
        }

        public bool TryGetValue(string key, out List<UserDefinedButtonControl> userDefinedButtons)
        {
            lock (_lock)
            {
                var result = _cache.TryGetValue(key, out userDefinedButtons);
                if (result)
                {
                    // A WPF element can sit in only one panel at a time, and adding it to a second
                    // one throws, so it is removed from its old panel first. Buttons whose parent
                    // is not a Panel stay attached.
                    foreach (var userDefinedButton in userDefinedButtons)
                    {
                        (userDefinedButton.Parent as System.Windows.Controls.Panel)?.Children.Remove(userDefinedButton);
                    }
                }
                return result;
            }
        }
    }
}
