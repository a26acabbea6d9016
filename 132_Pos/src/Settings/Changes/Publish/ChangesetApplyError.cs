namespace Pos.Settings.Changes.Publish
{
    /// <summary>
    /// The publish-side form of an apply error: what failed and the changeset item it failed on.
    /// </summary>
    public class ChangesetApplyError
    {
        public Apply.ChangesetApplyErrorCode ErrorCode { get; set; }

        public ChangesetApplyErrorItem Item { get; set; }

        public string Name { get; set; }
    }
}
