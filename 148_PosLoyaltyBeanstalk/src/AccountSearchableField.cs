namespace Pos.Loyalty.Beanstalk
{
    /// <summary>
    /// One search box of the account lookup window: the field it searches by and the text typed into it.
    /// </summary>
    public class AccountSearchableField
    {
        public enum SearchableFieldType
        {
            MemberNumber
        }

        public AccountSearchableField(SearchableFieldType fieldType)
        {
            FieldType = fieldType;
        }

        public SearchableFieldType FieldType { get; }

        public string Value { get; set; }
    }
}
