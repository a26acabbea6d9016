using System;
using System.Collections.Generic;

namespace Pos.Register.Interfaces.Messaging.SettingsTask
{
    /// <summary>
    /// Interface for loading different settings.
    /// </summary>
    public interface ISettingsTask<TEntity> where TEntity : SettingsObjectBase
    {
        /// <summary>
        /// Deletes one setting by object id; DeleteAll clears every setting of this type.
        /// </summary>
        void Delete(int objectId);

        void DeleteAll();

        /// <summary>Retrieves the most recent copy of the data available.</summary>
        TEntity Get();

        /// <summary>Retrieves data from the service and returns it if there were successful changes.</summary>
        (DateTimeOffset? last, IEnumerable<TEntity> data) GetAll();

        void Insert(TEntity setting);

        void InsertMultiple(IEnumerable<TEntity> settings);

        void Update(TEntity setting);
    }
}
