namespace Pos
{
    /// <summary>
    /// The login options interface.  This class is common to any object that may provide login services.
    /// </summary>
    public interface ILoginOptions
    {
        /// <summary>
        /// Gets a value indicating whether this login options can login with a swipe card.
        /// </summary>
        bool CanLoginWithCard { get;  }

        /// <summary>
        /// Gets a value indicating whether this login options can login with a fingerprint.
        /// </summary>
        bool CanLoginWithFinger { get; }
        
        /// <summary>
        /// Gets a value indicating whether this login options can login with pin.
        /// </summary>
        bool CanLoginWithPin { get; }
    }
}
