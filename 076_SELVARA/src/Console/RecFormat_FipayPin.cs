/*
 * Declares RecFormat_FipayPin as a subclass of FipayPin_RecFormat whose only member is an empty
 * constructor.
 */
using System;
using System.Windows.Forms;

namespace SELVARA.Console
{
    public class RecFormat_FipayPin : FipayPin_RecFormat
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RecFormat_FipayPin()
        { }
    }
}
