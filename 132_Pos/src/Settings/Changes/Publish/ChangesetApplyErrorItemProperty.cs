namespace Pos.Settings.Changes.Publish
{
    /// <summary>
    /// One property of a changeset item, as a name and its value.
    /// </summary>
    public class ChangesetApplyErrorItemProperty
    {
        public ChangesetApplyErrorItemProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
