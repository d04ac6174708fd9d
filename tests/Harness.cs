using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the real program in-process: a fresh data folder (GAME_DATA_DIR), the game server stand-in on a free
    /// loopback port (GAME_SERVER_URL), then the host booted up to the home scene. Send(command) returns what the
    /// host printed; Reboot() starts the game again on the same data.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        private readonly GameServer.Server server;
        private StringWriter output;
        private Run.Host host;

        /// <param name="withServer">false: no server answers at GAME_SERVER_URL.</param>
        public Harness(bool withServer = true)
        {
            EngineLoop.Reset();
            DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ServerUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
            if (withServer)
            {
                server = new GameServer.Server();
                server.Start(ServerUrl);
            }
            Reboot();
        }

        public string DataDir { get; }
        public string ServerUrl { get; }

        /// <summary>True once the game quit (Application.Quit) or `quit` was sent.</summary>
        public bool Finished => host.Finished;

        /// <summary>Wipes the engine and boots the game again, keeping the data folder.</summary>
        public void Reboot()
        {
            EngineLoop.Reset();
            output = new StringWriter();
            host = new Run.Host(output);
            host.Boot();
        }

        /// <summary>Runs one host command and returns what it printed.</summary>
        public string Send(string command)
        {
            output.GetStringBuilder().Clear();
            host.Execute(command);
            return output.ToString();
        }

        /// <summary>Closes the first launch's intro if it shows, then runs the command.</summary>
        public string Home(string command = "show")
        {
            if (Send("show").Contains("[Canvas/UIAnimationView/skip]"))
            {
                Send("click Canvas/UIAnimationView/skip");
            }
            return Send(command);
        }

        /// <summary>Runs the game a second at a time until `show` prints text (at most limit seconds).</summary>
        public string WaitFor(string text, int limit = 200)
        {
            string shown = Send("show");
            for (int i = 0; i < limit && !shown.Contains(text); i++)
            {
                Send("wait 1");
                shown = Send("show");
            }
            Assert.Contains(text, shown);
            return shown;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            server?.Stop();
            try
            {
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
                // the database file may still be open; the temp folder is left behind
            }
        }
    }
}
