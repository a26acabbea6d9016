using System;

namespace Syrator.Foundation.Services
{
    /// <summary>
    /// Base class for all surrogates. Surrogates load no settings.
    /// </summary>
    public abstract class Surrogate : ServiceBaseComponent
    {
        protected Surrogate(Guid id, string name) : base (id, name)
        { }

        protected override Settings LoadSettings() 
        {
            // Settings stays null for every surrogate; the null-forgiving operator only silences
            // the nullable warning.
            return null!;
        }
    }
}
