/*
 * Read-only source of the current business date as a DateTime.
 */
using System;

namespace Pos.Register.Service.DataLake
{
    public interface ICurrentBusinessDateProvider
    {
        DateTime BusinessDate { get; }
    }
}
