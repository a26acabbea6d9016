/*
 * Contracts for messages that carry the originating terminal, its location, the business date and
 * an optional table lock. Derived contracts add the order scope: one order, a source and
 * destination pair, or a list of orders.
 */
using System;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Message
{
    public interface IOriginatingTerminalConnectionRequired
    {
        DateTime BusinessDate { get; }
        Guid LocationId { get; }
        Int32 TerminalId { get; }
        TableLock? TableLock { get; }
    }

    public interface IOriginatingTerminalConnectionRequiredSingle : IOriginatingTerminalConnectionRequired
    {
        Int64 OrderId { get; }
    }

    public interface IOriginatingTerminalConnectionRequiredSinglePassthrough : IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// This is the only member with a setter, so code holding the message can change this flag
        /// after the message is built.
        /// </summary>
        Boolean WasApprovedByMaster { get; set; }
    }

    public interface IOriginatingTerminalConnectionRequiredSourceAndDestination : IOriginatingTerminalConnectionRequired
    {
        Int64 FromOrderId { get; }
        Int64 ToOrderId { get; }
    }

    public interface IOriginatingTerminalConnectionRequiredMultiple : IOriginatingTerminalConnectionRequired
    {
        List<Int64> OrderIds { get; }
    }
}
