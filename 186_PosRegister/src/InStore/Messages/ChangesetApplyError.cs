namespace Pos.InStore.Messages
{
    /// <summary>
    /// A change the register could not apply, as its reply to a publish request carries it: the
    /// error code and item type are sent by name.
    /// </summary>
    public class ChangesetApplyError
    {
        public string ErrorCode { get; set; }
        public ChangesetApplyErrorItem Item { get; set; }
        public string Name { get; set; }
    }
}
