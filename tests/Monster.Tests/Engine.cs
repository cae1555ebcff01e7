using System;
using System.IO;
using FrameWork;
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
        public virtual void Dispose() { PlayerLoop.Reset(); }
    }

    /// <summary>An engine test with the game server stand-in, HttpClient pointed at it, and standard error read.</summary>
    public abstract class ServerTest : EngineTest
    {
        protected readonly GameServer.Server server = new GameServer.Server();
        protected readonly StringWriter errors = new StringWriter();
        readonly TextWriter stderr = Console.Error;

        protected ServerTest()
        {
            HttpClient.httpUrl = server.Url;
            Console.SetError(errors);
        }

        public override void Dispose()
        {
            Console.SetError(stderr);
            server.Dispose();
            base.Dispose();
        }
    }
}
