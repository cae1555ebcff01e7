using System;
using UnityEngine;
using Xunit;

// The engine's state is one per process, as in the game: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Monster.Tests
{
    /// <summary>Each test starts a fresh run of the engine stand-in.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() { PlayerLoop.Reset(); }
        public void Dispose() { PlayerLoop.Reset(); }
    }
}
