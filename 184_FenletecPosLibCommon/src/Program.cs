/*
 * Entry point whose Main takes arguments and does nothing.
 */
using Fenletec.PosLib.Common.Models;
namespace Fenletec.PosLib.Common
{
	class Program
	{
        static void Main(string[] args)
        {
        }
    }
}
