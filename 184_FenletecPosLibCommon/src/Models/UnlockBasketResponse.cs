using System.Collections.Generic;

namespace Fenletec.PosLib.Common.Models
{
    /// <summary>
    /// The ids the unlock call answered with (a JSON array of strings).
    /// </summary>
    public class UnlockBasketResponse
    {
        public List<string> Success { get; set; }
    }
}
