/*
 * A distinct exception type, adding nothing to Exception, so callers can catch it separately.
 */
using System;

namespace Pos.Settings.Changes {

  public class ChangesetException : Exception {
    
    public ChangesetException() {
    }

    public ChangesetException( string message ) : base( message ) {
    }

    /// <summary>
    /// Keeps the causing exception as InnerException.
    /// </summary>
    public ChangesetException( string message, Exception innerException ) : base( message, innerException ) {
    }

  }
}
