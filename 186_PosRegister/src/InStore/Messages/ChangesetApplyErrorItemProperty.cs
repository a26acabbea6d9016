/*
 * A name/value pair held in ChangesetApplyErrorItem.Properties; the empty constructor leaves both
 * values null.
 */
namespace Pos.InStore.Messages
{
    public class ChangesetApplyErrorItemProperty
    {
        public ChangesetApplyErrorItemProperty()
        {
        }

        public ChangesetApplyErrorItemProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
