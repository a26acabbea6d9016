/*
 * Extends IEventProcessor with a readable result, either a single EventArgs or a list, restricted
 * to EventArgs subtypes.
 */
using System;
using System.Collections.Generic;

namespace Pos.State.Processing
{
    public interface IEventProcessorWithEventArgs<T> : IEventProcessor
        where T : EventArgs
    {
        T EventArgs { get; }
    }

    public interface IEventProcessorWithEventArgsList<T> : IEventProcessor
        where T : EventArgs
    {
        List<T> EventArgsList { get; }
    }
}
