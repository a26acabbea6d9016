using System;
using System.Linq;

namespace Pos.Windows.Utilities
{
    public class PathHelper
    {
        public static string GetPathWithoutVersion(string path) // removes a trailing 4 before the extension from path names
        {
            // A dot at index 0 or no dot at all leaves the path unchanged; "app4.exe" becomes
            // "app.exe".
            var dotIndex = path.LastIndexOf('.');
            if(dotIndex > 0 && path[dotIndex - 1] == '4')
            {
                return path.Substring(0, dotIndex - 1) + path.Substring(dotIndex);
            }

            return path;
        }
    }
}
