/*
 * Checks that a table's section, when it has one, exists in the node's Sections.
 */
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Validators
{
    internal class TableValidator : NodeSettingsValidator
    {
        #region Constructors

        public TableValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        private Table Table => Target as Table;

        /// <summary>
        /// Table validator
        /// </summary>
        protected override void ValidateCore()
        {
            // A null SectionId means no section and is accepted; any set id, zero included, is
            // looked up.
            if ( Table.SectionId.HasValue )
	        {
		        var tableGroup = ValidationContext.GetKeyedSettingsObject(i => i.Sections, Table.SectionId.Value);
		        if ( tableGroup == null )
		        {
			        AddIdNotFoundError(Table.SectionId, "SectionId", DataType.Section);
		        }
            }
        }
    }
}
