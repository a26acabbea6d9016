/*
 * Base for undoable edits: Execute applies a change and Revert undoes it.
 */
namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal abstract class ResolutionAction
    {
        internal abstract void Execute();
        internal abstract void Revert();
    }
}
