/*
 * Lets a COM script build a list of choice strings, optionally set a prompt and an OK-button flag,
 * and then call GetChoice to show a ButtonChooserDlg built from that list. The list and the prompt
 * stay in place across GetChoice calls until ClearChoices or SetPrompt change them. Every public
 * method runs its work through the base class's ExceptionProtect.
 */
using Pos.Windows.Common;
using Pos.Windows.Controls;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Pos.Windows.Ordering.Scripting
{
    [ComVisible(true)]
    public class ButtonChooser : ScriptableObject
    {
        #region Private Members
        private readonly List<string> _choices;
        private string _prompt;
        private bool _showOkButton;
        #endregion
        
        #region Properties
        public bool ShowOKButton { set { _showOkButton = value; } }
        #endregion
        
        #region Constructors
        public ButtonChooser(IScriptHost host)
            : base(host)
        {
            _choices = new List<string>(); 
            // Default dialog title, used until SetPrompt receives non-blank text.
            _prompt = "Please choose one";
        }
        #endregion
        
        #region Public Members
        public void AddChoice(string choice)
        {
            ExceptionProtect(() => _choices.Add(choice));
        }

        public void ClearChoices()
        {
            ExceptionProtect(() => _choices.Clear());
        }

        public int GetChoice()
        {
            int selectedIndex = -1;

            ExceptionProtect(() =>
            {
                ButtonChooserDlg dlg = new ButtonChooserDlg
                {
                    ShowOKButton = _showOkButton,
                    Title = _prompt
                };

                // Tags start at 1, so choices "Tea" and "Coffee" are tagged 1 and 2, and no tag
                // can equal the -1 default.
                int i = 1;
                foreach (string choice in _choices)
                {
                    ButtonChoice buttonChoice = new ButtonChoice
                    {
                        Label = choice,
                        Tag = i++
                    };

                    dlg.ButtonChoices.Add(buttonChoice);
                }

                // selectedIndex stays -1 unless Show returns true and SelectedItem is an int, so
                // -1 is the no-selection result.
                if (dlg.Show() && dlg.SelectedItem != null && dlg.SelectedItem is int)
                {
                    selectedIndex = (int)dlg.SelectedItem;
                }
            });

            return selectedIndex;
        }

        public void SetPrompt(string prompt)
        {
            ExceptionProtect(() =>
            {
                // A null, empty or whitespace prompt is ignored, and the previous title is kept.
                if (!string.IsNullOrWhiteSpace(prompt))
                {
                    _prompt = prompt;
                }
            });
        }
        #endregion
    }
}
