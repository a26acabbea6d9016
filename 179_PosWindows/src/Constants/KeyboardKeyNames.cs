/*
 * Display names of the on-screen keyboard's special keys, which callers compare against to tell
 * them apart from character keys.
 */
namespace Pos.Windows.Constants
{
    public class KeyboardKeyNames
    {
        public const string BackspaceKey = "Backspace";
        public const string ClearKey = "Clear";
        public const string DoneKey = "Done";
        public const string EnterKey = "Enter";
        public const string Shift = "Shift";
        public const string CapsLock = "Caps Lock";
        public const string Space = "Space";
    }
}
