namespace SELVARA.Console
{
    /// <summary>
    /// A service whose work loop is process_data.
    /// </summary>
    public abstract class TryCatchSafe_Class
    {
        public abstract bool process_data();
    }
}
