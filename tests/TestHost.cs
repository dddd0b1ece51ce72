using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on a PlayerPrefs file of the test's own; Restart starts it again on the same file.</summary>
public abstract class TestHost : IDisposable
{
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected Session Host;

    protected TestHost() { Host = new Session(Prefs); }

    protected void Restart() => Host = new Session(Prefs);

    protected string Run(params string[] commands) => Host.Run(commands);

    public void Dispose() => File.Delete(Prefs);
}
