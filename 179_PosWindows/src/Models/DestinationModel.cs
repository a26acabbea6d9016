/*
 * Copies a Destination into a bindable model. Id, Name and FilterType raise change notifications
 * through SetProperty. The activity, delivery and limit flags and the allowed postal codes and
 * zones are fixed at construction. As an IOrderFilter it labels itself by Name and matches orders
 * by destination id.
 */
using System.Collections.Generic;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Enums;
using Pos.GeoCoding;
using Pos.Windows.Interfaces.Models;

namespace Pos.Windows.Models
{
    /// <summary>
    /// A destination as the screens show and filter by it.
    /// </summary>
    public class DestinationModel : ComputedBindableBase, IOrderFilter
    {
        private int _id;
        private string _name;
        private OrderFilterType _filterType;

        public int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public OrderFilterType FilterType
        {
            get { return _filterType; }
            set { SetProperty(ref _filterType, value); }
        }

        public string FilterLabel => Name;

        public bool IsActive { get; }

        public bool IsDelivery { get; }

        public bool IsLimitedByPostalCode { get; }

        public bool IsLimitedByDeliveryZone { get; }

        public List<string> ValidPostalCodes { get; }

        public List<DeliveryZone> ValidDeliveryZones { get; }

        public DestinationModel(Destination destination)
        {
            Id = destination.Id;
            Name = destination.Name;
            FilterType = OrderFilterType.Destination;
            // A deleted destination counts as inactive even when marked active.
            IsActive = destination.Active && !destination.IsDeleted;
            IsDelivery = destination.IsDelivery;
            IsLimitedByPostalCode = destination.LimitByPostalCode;
            IsLimitedByDeliveryZone = destination.LimitByDeliveryZone;
            // Missing lists become empty, so callers can enumerate them without null checks.
            ValidPostalCodes = destination.ValidPostalCodes ?? new List<string>();
            ValidDeliveryZones = destination.ValidDeliveryZones ?? new List<DeliveryZone>();
        }

        public bool DoesOrderMatchFilter(IOrder order)
        {
            // Matches on id alone; activity, delivery and limits play no part here.
            return order.DestinationId == Id;
        }
    }
}
