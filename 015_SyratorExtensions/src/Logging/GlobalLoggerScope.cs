/*
 * Keeps named properties pushed onto Serilog's LogContext so that later events carry them, holding
 * each push's disposable on a stack guarded by one lock. Pushes to LogContext are undone in
 * reverse order, so removal unwinds the stack down to the target, disposes each entry on the way,
 * and pushes the survivors again in their former order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Serilog.Context;

namespace Syrator.Extensions.Logging
{
    public class GlobalLoggerScope : IGlobalLoggerScope
    {
        private readonly Stack<GlobalLoggerScopeValue> _scopeValues = new Stack<GlobalLoggerScopeValue>();

        private readonly object _stackLock = new object();

        public IReadOnlyList<KeyValuePair<string, object>> Values
        {
            get
            {
                lock (_stackLock)
                {
                    // Stack enumeration yields the newest entry first, so a name added twice
                    // appears twice, with the latest value at index 0.
                    return _scopeValues.Select(i => new KeyValuePair<string, object>(i.Name, i.Value)).ToList();
                }
            }
        }

        public void Add(string name, object value)
        {
            lock (_stackLock)
            {
                GlobalLoggerScopeValue scopeValue = CreateValue(name, value);

                _scopeValues.Push(scopeValue);
            }
        }

        public void Clear()
        {
            lock (_stackLock)
            {
                while (_scopeValues.Count > 0)
                {
                    GlobalLoggerScopeValue scopeValue = _scopeValues.Pop();

                    scopeValue.Disposable.Dispose();
                }
            }
        }

        private GlobalLoggerScopeValue CreateValue(string name, object value)
        {
            // The final true asks Serilog to capture the value's structure rather than its
            // ToString result.
            IDisposable disposable = LogContext.PushProperty(name, value, true);

            return new GlobalLoggerScopeValue(name, value, disposable);
        }

        public void Remove(string name)
        {
            lock (_stackLock)
            {
                // An unknown name leaves the stack untouched; without this check the loop below
                // would pop until the stack is empty and then throw.
                if (_scopeValues.FirstOrDefault(i => i.Name == name) is null)
                {
                    return;
                }

                var poppedValues = new Stack<GlobalLoggerScopeValue>();

                GlobalLoggerScopeValue poppedValue;

                while (true)
                {
                    poppedValue = _scopeValues.Pop();

                    poppedValue.Disposable.Dispose();

                    // Only the topmost entry with this name is removed; older entries with the
                    // same name stay.
                    if (poppedValue.Name == name)
                    {
                        break;
                    }

                    poppedValues.Push(poppedValue);
                }

                // Popping the holding stack yields the oldest survivor first, so re-pushing
                // restores the original order, and each survivor gets a fresh LogContext push.
                while (poppedValues.Count > 0)
                {
                    GlobalLoggerScopeValue values = poppedValues.Pop();

                    _scopeValues.Push(CreateValue(values.Name, values.Value));
                }
            }
        }

        public class GlobalLoggerScopeValue
        {
            public IDisposable Disposable { get; }

            public string Name { get; }

            public object Value { get; }

            public GlobalLoggerScopeValue(string name, object value, IDisposable disposable)
            {
                Name = name;
                Value = value;
                Disposable = disposable;
            }
        }
    }
}
