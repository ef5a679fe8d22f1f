using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Program.Tests
{
    public class StandInFixture : IDisposable
    {
        private readonly Process server;

        public StandInFixture()
        {
            // Climbs four levels from the test output folder, for example from
            // tests/bin/Debug/net48/ up to the folder that holds stubs.
            var stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            // The -u flag keeps Python's output unbuffered, so the port line arrives at once.
            this.server = Process.Start(new ProcessStartInfo("python3", "-u " + Path.Combine(stubs, "dimensioning/server.py")) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server prints its port on its first output line.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + this.server.StandardOutput.ReadLine());
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "browser") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            this.FormsFile = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("DIMENSIONING_FORMS", this.FormsFile);
        }

        public string FormsFile { get; private set; }

        public void Dispose()
        {
            this.server.Kill();
            File.Delete(this.FormsFile);
        }
    }

    /// <summary>
    /// xUnit makes a single StandInFixture for every class in this collection and disposes it once
    /// all of their tests have finished.
    /// </summary>
    [CollectionDefinition("Stand-ins")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
