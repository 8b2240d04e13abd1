using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and empty PlayerPrefs in a folder of its own, and reads
/// what the game logs.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    private readonly TextWriter m_out = Console.Out;

    protected SceneTest()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "scenetest-" + Guid.NewGuid().ToString("N"));
        EngineHost.ClearScene();
        PlayerPrefs.DeleteAll();
        IAPurchaser.TestPaid = false;
        IAPurchaser.TestRestoredItems.Clear();
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(m_out);
        EngineHost.ClearScene();
        PlayerPrefs.DeleteAll();
        if (Directory.Exists(EngineHost.DataPath))
        {
            Directory.Delete(EngineHost.DataPath, true);
        }
    }

    /// <summary>
    /// Sets a serialized field as the editor would.
    /// </summary>
    protected static void Set(object target, string field, object value)
    {
        FieldOf(target, field).SetValue(target, value);
    }

    protected static T Get<T>(object target, string field)
    {
        return (T)FieldOf(target, field).GetValue(target);
    }

    private static FieldInfo FieldOf(object target, string field)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                return info;
            }
        }
        throw new ArgumentException(field);
    }

    /// <summary>
    /// An inactive object, so that the fields of its components are set before Awake runs.
    /// </summary>
    protected static GameObject Inactive(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        return go;
    }

    protected static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The boot scene as the Player builds it, then the first frame.
    /// </summary>
    protected static void StartGame()
    {
        GameObject bootCamera = new GameObject("Main Camera");
        bootCamera.tag = "MainCamera";
        bootCamera.AddComponent<Camera>();
        new GameObject("Main").AddComponent<Main>();
        EngineHost.RunFrame(1f / 60f);
    }
}
