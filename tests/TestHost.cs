using System;
using System.IO;
using System.Linq;
using UnityEngine;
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

    /// <summary>The scene's object of that name, active ones first.</summary>
    protected static GameObject Obj(string name) => Engine.Objects.Where(g => g.name == name).OrderByDescending(g => g.activeInHierarchy).First();

    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();

    public void Dispose() => File.Delete(Prefs);
}
