/*
 * Derives from EditorCaptions with only a public parameterless constructor, adding no members.
 */
namespace Pos.Register.Resources
{
    public class EditorCaptionsWrapper : EditorCaptions
    {
        public EditorCaptionsWrapper()
        {
        }
    }
}
