/*
 * Message that names an integer award id, the employee and the location, plus an
 * OrderLoyaltyActivity object that is null until set.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Loyalty;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class RedeemLoyaltyAwardCommand
    {
        public int AwardId { get; set; }
        public int EmployeeId { get; set; }
        public Guid LocationId { get; set; }
        public OrderLoyaltyActivity OrderLoyaltyActivity { get; set; }
    }
}
