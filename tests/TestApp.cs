/*
 * Wraps one app session for a test: a stub server started on construction, the engine's log and
 * output gathered into lists, and a fresh temporary data folder. Session and Player are static, so
 * only one TestApp can run at a time, and tests in this assembly are not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArServerStub;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The app as the README starts it: the server stand-in on a free loopback port, and the example's
    // scenes on the engine stand-in, driven by typed commands.
    public sealed class TestApp : IDisposable
    {
        readonly ArServer server = new ArServer();
        /// <summary>
        /// Filled through the engine's log sink, which is set before Session.Start so that the
        /// startup test can read the very first entries.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        public readonly List<string> Output = new List<string>();
        /// <summary>
        /// A new GUID per instance keeps each test's files apart.
        /// </summary>
        public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "arapp-test-" + Guid.NewGuid().ToString("N"));

        public TestApp(string scene = "Loading", float latitude = 12.9716f, float longitude = 77.5946f, bool offline = false)
        {
            string url = server.Start();
            Player.LogSink = Log.Add;
            Player.OutputSink = Output.Add;
            Session.Start(url, scene, latitude, longitude, offline, DataPath);
        }

        public string Screen { get { return Session.Screen(); } }
        public IReadOnlyList<string> Requests { get { return server.Requests; } }

        public void ServerDown() { server.Dispose(); }

        public string Do(params string[] commands)
        {
            string screen = null;
            // Returns the screen after the last command, or null when no commands are given.
            foreach (string command in commands) screen = Session.Execute(command);
            return screen;
        }

        public void Dispose()
        {
            server.Dispose();
            // Deletion errors are ignored, so a folder that was never created does not fail the
            // test.
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
