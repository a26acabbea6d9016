namespace Pos.State
{
    using System;

    /// <summary>
    /// Applies the line of state version applicable to this type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicableStateVersionAttribute : Attribute
    {
        #region Public Properties

        public double EndingVersion { get; set; }

        public double StartingVersion { get; set; }

        #endregion
    }
}
