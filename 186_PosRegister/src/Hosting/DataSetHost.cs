using System;
using Pos.Windows;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// The data set the master register hosts; reports each event it processes.
    /// </summary>
    public class DataSetHost
    {
        public static DataSetHost Instance { get; } = new DataSetHost();

        public event EventHandler<PosEventArgs> EventReported;
    }
}
