namespace Pos
{
    /// <summary>
    /// The types of item prompts.
    /// </summary>
    public enum ItemPromptType : byte
    {
        /// <summary>
        /// Ok.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Ok and Cancel.
        /// </summary>
        OkCancel = 1,

        /// <summary>
        /// Yes and No.
        /// </summary>
        YesNo = 2,
        Destination = 3,
        Note = 4,
        LocalSetting = 5,
        ItemInterface = 6,
        OperatorInterface = 7,
        NotUsed = 8,
        UsedByItemNumber = 9,
        UsedByItemName = 10,
    }
}
