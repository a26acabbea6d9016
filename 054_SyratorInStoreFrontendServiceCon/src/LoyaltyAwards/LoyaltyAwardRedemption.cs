/*
 * One redemption of an award by id, with its value and time; employee, location and order are
 * optional.
 */
namespace Syrator.InStoreFrontendService.Contracts.LoyaltyAwards
{
    using System;

    public class LoyaltyAwardRedemption
    {
        public int AwardId { get; set; }

        public int? EmployeeId { get; set; }

        public int Id { get; set; }

        public Guid? LocationId { get; set; }

        public long? OrderId { get; set; }

        public DateTimeOffset Time { get; set; }

        public decimal Value { get; set; }
    }
}
