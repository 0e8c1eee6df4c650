/*
 * Runs the start program through StartHost, clicks start and records each scene the engine loads.
 * The loading scene is tagged with RPSceneLoading.type so the list shows where loading leads. A
 * fresh save is expected to go through Intro into stage 1; after a restart the same click should
 * lead to the world map, and pressing R should keep it that way.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : TestEngine
{
    private readonly List<string> m_listScene = new List<string>();

    private void OnSceneLoaded(string strScene)
    {
        m_listScene.Add("Loading" == strScene ? strScene + " " + RPSceneLoading.type : strScene);
    }

    private void StartAndClickStart()
    {
        m_listScene.Clear();
        using (StartHost host = new StartHost(TextWriter.Null))
        {
            // The handler is attached only for this host's run and removed before the host is
            // disposed, so scenes loaded by other hosts are not recorded.
            EngineHost.SceneLoaded += OnSceneLoaded;
            host.Boot();
            host.Do("OnClickStart");
            EngineHost.SceneLoaded -= OnSceneLoaded;
        }
    }

    [Fact]
    public void StartLeadsANewPlayerToStageOneAndAReturningPlayerToTheWorldMap()
    {
        StartAndClickStart();
        Assert.Equal(new[] { "Intro", "Loading InGame", "SceneStage" }, m_listScene);
        Assert.Equal(1, RPMapEditor.g_nStageID);
        Assert.Equal("SceneStage", SceneManager.GetActiveScene().name);

        Restart();
        StartAndClickStart();
        Assert.Equal(new[] { "Intro", "Loading Intro", "Worldmap" }, m_listScene);
        Assert.Equal("Worldmap", SceneManager.GetActiveScene().name);

        // R 키는 저장을 지우지 않는다.
        using (StartHost host = new StartHost(TextWriter.Null))
        {
            host.Do("R");
        }
        Restart();
        StartAndClickStart();
        Assert.Equal("Worldmap", SceneManager.GetActiveScene().name);
    }
}
