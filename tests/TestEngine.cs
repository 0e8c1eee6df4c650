using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty engine whose save files live in a folder of its own.
public abstract class TestEngine : IDisposable
{
    protected readonly string m_strDataPath;

    protected TestEngine()
    {
        m_strDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_strDataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_strDataPath);
        EngineHost.EchoLogToConsole = false;
        Restart();
    }

    // 다음 실행처럼: 모든 오브젝트를 지우고 저장 파일을 새로 읽는다.
    protected static void Restart()
    {
        EngineHost.Reset();
        _ResetSingleton<RPQuestManager>();
        _ResetSingleton<RPMissionManager>();
    }

    private static void _ResetSingleton<T>() where T : new()
    {
        typeof(GSingleton<T>).GetField("m_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // 시작 프로그램으로 인트로 씬을 연다: RPSceneIntro 가 저장을 읽고 저장을 켠다.
    protected static void LoadSave()
    {
        using (StartHost host = new StartHost(TextWriter.Null))
        {
            host.Boot();
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(m_strDataPath, true);
    }
}
