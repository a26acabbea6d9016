/*
 * Stores and reads alert notification models through an injected key-value store, which holds all
 * state. Each call builds fresh Newtonsoft.Json settings that ignore nulls and missing members and
 * skip empty collections through a custom contract resolver. The two read methods also register
 * the notification converter for deserializing. Insert uses the same settings without that
 * converter. Delete calls go to the store with no serializer settings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pos.Register.Data.Converters;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;

namespace Pos.Register.Alerting.Data
{
    public class NotificationRepository : INotificationRepository
    {
        /// <summary>
        /// The only state this class has; each method hands its work to this store.
        /// </summary>
        private IRegisterKeyValueRepository<AlertNotificationModel> _notificationDb;

        public NotificationRepository(IRegisterKeyValueRepository<AlertNotificationModel> notificationDb)
        {
            _notificationDb = notificationDb;
        }

        public List<AlertNotificationModel> GetById(Guid alertNotificationId)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ContractResolver = new SkipEmptyCollectionsContractResolver()
            };
            settings.Converters.Add(new AlertNotificationConverter());
            // An empty Guid returns an empty list without querying the store; any other id returns
            // a one-element list holding whatever the store returns for that key.
            return alertNotificationId == default(Guid) ? new List<AlertNotificationModel>() : new List<AlertNotificationModel> { _notificationDb.GetById(alertNotificationId, settings) };
        }

        public IEnumerable<AlertNotificationModel> GetAll()
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ContractResolver = new SkipEmptyCollectionsContractResolver()
            };
            // Reading all rows uses the same notification converter as reading by id.
            settings.Converters.Add(new AlertNotificationConverter());
            // The result is passed through as the store returns it, with no filtering or copying
            // here.
            return _notificationDb.GetAll(settings);
        }

        public void Insert(AlertNotificationModel model)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ContractResolver = new SkipEmptyCollectionsContractResolver()
            };
            // The notification id is the record key and local current time is its timestamp; the
            // alert id is passed as a further value so records can be tied to their alert.
            _notificationDb.Insert(model.AlertNotificationId, model, DateTime.Now, model.AlertId, settings);
        }

        public void DeleteById(Guid alertNotificationId)
        {
            _notificationDb.Delete(alertNotificationId);
        }

        public void DeleteAll()
        {
            _notificationDb.DeleteAll();
        }
    }
}
