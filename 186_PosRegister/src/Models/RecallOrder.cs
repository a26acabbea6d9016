/*
 * Holds the display strings for one order in a recall list, computed once in the constructor from
 * the order and from the client's state and settings. Only ShowAnimation can change afterwards,
 * and it raises PropertyChanged so a bound view sees the change.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Syrator.Foundation.Extensions;
using Pos.Groups;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.Windows;

namespace Pos.Register.Models
{
    public class RecallOrder : INotifyPropertyChanged
    {
        #region Fields

        private bool _showAnimation;

        #endregion

        #region Properties

        public string Employee { get; }
        public string IdFormatted { get; }
        public string Name { get; }
        public Order Order { get; }
        public string OrderTime { get; }

        public bool ShowAnimation
        {
            get => _showAnimation;
            set
            {
                // Assigning the same value raises no notification.
                if (_showAnimation == value)
                {
                    return;
                }

                _showAnimation = value;
                OnPropertyChanged();
            }
        }

        public string TotalSum { get; }

        #endregion

        #region Constructors

        public RecallOrder(IClientInterface clientInterface, Order order)
        {
            Order = order;

            // A null order is stored as null and leaves every text property null.
            if (order != null)
            {
                var state = clientInterface.State;
                var settings = clientInterface.Settings;

                IdFormatted = order.GetIdFormatted(clientInterface.GroupSettings);
                Name = state.GetOrderName(order.Id);
                // Uses the close time, or the open time when the close time equals
                // DateTime.MinValue. The time is converted to location local time and formatted
                // with the short time pattern "t".
                OrderTime = settings.Options.Location.GetLocalTime(order.CloseTime == DateTime.MinValue ? order.OpenTime : order.CloseTime).ToString("t");
                var emp = settings.Employees.GetById(order.OwnerId);
                // Employee stays null when the owner id matches no location employee.
                if (emp != null)
                {
                    Employee = emp.FullName;
                }
                TotalSum = order.TotalSum;
            }
        }

        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
