using Pos.Register.Data;
using Pos.Register.Eventing;
using Pos.Register.Hosting;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Pos.Register.Service
{
    /// <summary>
    /// This Interface is meant for generating instances of IJournaledStateService
    /// single definitions should be contained within each job to avoid ambiguity
    /// and give better tuning options per job.
    /// </summary>
    public interface IJournaledStateServiceFactory
    {    
        /// <summary>
        /// Each call hands out a journaled state service.
        /// </summary>
        IJournaledStateService Create();
    }
}
