using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the scene fresh, with its own save folder and the console captured.
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter console = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected SceneTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "fruit-tests", Guid.NewGuid().ToString());
        UnityEngine.Random.InitState(7);
        Console.SetOut(console);
        Start();
    }

    protected static void Start()
    {
        GameScene.Build();
        Host.Frame();
    }

    protected static User user => GM.instance.dataManager.getCurUser();

    protected static T Find<T>(string path) =>
        Host.objects.First(g => GameScene.Path(g.transform).EndsWith(path)).GetComponent<T>();

    protected static void Click(string path) => Assert.StartsWith("clicked", GameScene.Click(path));

    // Runs frames until the condition holds, at most the given game seconds.
    protected static void WaitUntil(Func<bool> done, float seconds = 30)
    {
        for (int n = 0; n < seconds * 30 && !done(); n++) Host.Frame();
        Assert.True(done());
    }

    protected static void CatchOne()
    {
        int caught = user.collectFruitNum.Value;
        WaitUntil(() => user.collectFruitNum.Value != caught);
    }

    public void Dispose() => Console.SetOut(stdout);
}
