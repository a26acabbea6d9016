/*
 * Declares storage operations for alert notification records keyed by Guid: insert, read all or by
 * id, and delete one or all.
 */
using System;
using System.Collections.Generic;
using Pos.Register.Data.Models;

namespace Pos.Register.Alerting.Data
{
    public interface INotificationRepository
    {
        void DeleteAll();
        void DeleteById(Guid alertNotificationId);
        IEnumerable<AlertNotificationModel> GetAll();
        List<AlertNotificationModel> GetById(Guid alertNotificationId);
        void Insert(AlertNotificationModel model);
    }
}
