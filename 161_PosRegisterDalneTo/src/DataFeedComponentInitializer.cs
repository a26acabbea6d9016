/*
 * Hands the base initializer's TerminalInStoreFrontendService client to every
 * IInStoreFrontendServiceDependent it was given. The credential and configuration providers
 * implement that interface and return null until this has run.
 */
using InStoreFrontendService.TerminalClient.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Pos.Register.DalneTo
{
    [ExcludeFromCodeCoverage]
    public class DataFeedComponentInitializer : ServiceInitializer
    {
        private readonly IInStoreFrontendServiceDependent[] _isfsDependents;

        public DataFeedComponentInitializer(IEnumerable<IInStoreFrontendServiceDependent> isfsDependents)
        {
            // Materialized once so the injected sequence is enumerated only a single time.
            _isfsDependents = (isfsDependents ?? throw new ArgumentNullException(nameof(isfsDependents)))
                .ToArray();
        }

        public override void InitializeCore()
        {
            Array.ForEach(_isfsDependents, i => i.SetInStoreFrontendServiceClient(TerminalInStoreFrontendService));
        }
    }
}
