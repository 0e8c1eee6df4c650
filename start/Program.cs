// The start: the host's part of Unity's start. It loads the Intro scene, sets up each scene the game
// loads (its controller, blank placeholder objects in the fields the scene wires, the named roots the
// code finds), runs frames and feeds the player's actions read from standard input, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // Disposing unhooks the log and scene-load handlers that the constructor attached.
        using (StartHost host = new StartHost(Console.Out))
        {
            host.Boot();
            string line;
            // Reads commands until standard input ends, Do returns false for "quit", or the game
            // asks to quit.
            while (null != (line = Console.ReadLine()) && host.Do(line.Trim()))
            {
            }
        }
    }
}

public class StartHost : IDisposable
{
    /// <summary>
    /// Frames per Settle round; with Settle's cap of 30 rounds, one command runs at most 1800
    /// frames.
    /// </summary>
    private const int STEP_FRAMES = 60;

    private readonly TextWriter m_writer;
    /// <summary>
    /// Maps exception text plus location to how often it was seen; OnSceneLoaded clears it, so each
    /// scene reports an exception again.
    /// </summary>
    private readonly Dictionary<string, int> m_hashException = new Dictionary<string, int>();
    private readonly List<Transform> m_listPopupKnown = new List<Transform>();
    private Transform m_tmPopupRoot;
    private UILabel m_loadingMsg;
    private string m_strLoadingText;
    /// <summary>
    /// OnSceneLoaded sets this and each Settle round clears it first, so the flag tells whether a
    /// load happened during that round.
    /// </summary>
    private bool m_IsSceneChanged;

    public StartHost(TextWriter writer)
    {
        m_writer = writer;
        EngineHost.EchoLogToConsole = false;
        Application.logMessageReceived += OnLog;
        EngineHost.SceneLoaded += OnSceneLoaded;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        EngineHost.SceneLoaded -= OnSceneLoaded;
    }

    public void Boot()
    {
        SceneManager.LoadScene("Intro");
        // OnSceneLoaded, hooked in the constructor, builds the Intro objects when the load is
        // reported; Settle then waits for the scene to stop changing.
        Settle();
    }

    // A button (the handler's name), a key, a number of frames, or quit.
    public bool Do(string line)
    {
        int nFrames;
        KeyCode key;
        // Checks run in this order: blank, quit, frame count, KeyCode name, handler name. Numbers
        // are tried before Enum.TryParse, which would also take "27" as a key code; key names are
        // case-sensitive, so "escape" goes on to Click.
        if (0 == line.Length)
        {
            return true;
        }
        if ("quit" == line)
        {
            return false;
        }
        if (int.TryParse(line, out nFrames))
        {
            // A frame count runs exactly that many frames with no settling, even during a load.
            Run(nFrames);
            return !EngineHost.QuitRequested;
        }
        if (Enum.TryParse(line, out key))
        {
            EngineHost.PressKey(key);
        }
        else
        {
            Click(line);
        }
        // Keys and clicks are followed by Settle so any scene change they start is waited out.
        Settle();
        return !EngineHost.QuitRequested;
    }

    // As NGUI's button: the handler's name is sent to the objects whose behaviours have it.
    private void Click(string strHandler)
    {
        List<GameObject> listTarget = new List<GameObject>();
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // Only public instance methods are matched, so a private handler is reached only if
            // another behaviour on the same object has a public one.
            if (0 < mb.GetType().GetMember(strHandler, MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public).Length && !listTarget.Contains(mb.gameObject))
            {
                listTarget.Add(mb.gameObject);
            }
        }
        if (0 == listTarget.Count)
        {
            m_writer.WriteLine("no button " + strHandler + " in this scene");
        }
        // One message per object is enough, since SendMessage calls the method on every behaviour
        // of that object that has it.
        foreach (GameObject go in listTarget)
        {
            go.SendMessage(strHandler, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Runs frames until the scene has stopped changing.
    private void Settle()
    {
        // The loop ends after the first round that saw no scene load while the active scene is not
        // Loading, so a loading screen is waited through, up to 30 rounds.
        for (int i = 0; i < 30; ++i)
        {
            m_IsSceneChanged = false;
            Run(STEP_FRAMES);
            if (!m_IsSceneChanged && "Loading" != SceneManager.GetActiveScene().name)
            {
                break;
            }
        }
    }

    private void Run(int nFrames)
    {
        for (int i = 0; i < nFrames && !EngineHost.QuitRequested; ++i)
        {
            EngineHost.Frame();
            // The loading label is printed only when its text differs from the last text seen,
            // starting from the text captured at setup.
            if (null != m_loadingMsg && m_strLoadingText != m_loadingMsg.text)
            {
                m_strLoadingText = m_loadingMsg.text;
                m_writer.WriteLine("loading: " + m_strLoadingText);
            }
            if (null != m_tmPopupRoot)
            {
                foreach (Transform child in m_tmPopupRoot)
                {
                    if (!m_listPopupKnown.Contains(child))
                    {
                        m_listPopupKnown.Add(child);
                        m_writer.WriteLine("popup: " + child.name);
                    }
                }
            }
        }
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (LogType.Exception != type)
        {
            m_writer.WriteLine((LogType.Log == type ? "" : type.ToString().ToLower() + ": ") + condition);
            return;
        }
        // Keeps only stack frames outside UnityEngine and System that carry a file and line; the
        // first is where the exception arose, the last the outermost game method.
        MatchCollection frames = Regex.Matches(stackTrace, @"at (?!UnityEngine\.|System\.)(\S+)\(.*? in (.+):line (\d+)");
        Match at = 0 < frames.Count ? frames[0] : Match.Empty;
        // Example: frames A.Run then B.Main give " at A.Run (A.cs:12), in B.Main", with the path
        // cut to the file name; with no matching frame the location is empty.
        string where = at.Success ? " at " + at.Groups[1].Value + " (" + Path.GetFileName(at.Groups[2].Value) + ":" + at.Groups[3].Value + ")" : "";
        if (1 < frames.Count)
        {
            where += ", in " + frames[frames.Count - 1].Groups[1].Value;
        }
        if (m_hashException.ContainsKey(condition + where))
        {
            // On the first repeat the stored count 1 matches before it becomes 2, so the note
            // prints once; later repeats find 2 or more and print nothing.
            if (1 == m_hashException[condition + where]++)
            {
                m_writer.WriteLine("  (it happens again; its repeats are not printed)");
            }
            return;
        }
        m_hashException[condition + where] = 1;
        m_writer.WriteLine("stopped: " + condition + where);
    }

    private void OnSceneLoaded(string strScene)
    {
        // Per-scene state is reset before setup, since the label and popup root held here belong
        // to the previous scene.
        m_IsSceneChanged = true;
        m_hashException.Clear();
        m_listPopupKnown.Clear();
        m_tmPopupRoot = null;
        m_loadingMsg = null;
        m_strLoadingText = null;
        m_writer.WriteLine("scene: " + strScene);

        switch (strScene)
        {
            case "Intro":
                SetupIntro();
                break;
            case "Loading":
                SetupLoading();
                break;
            case "Worldmap":
                SetupWorldMap();
                break;
            case "SceneStage":
                SetupStage();
                break;
            default:
                m_writer.WriteLine("scene " + strScene + " is not set up here");
                break;
        }
    }

    private void SetupIntro()
    {
        GameObject goUIRoot = new GameObject("UI Root");
        SetupPopupRoot();

        // The controller's object starts inactive so its fields are filled before Unity runs Awake
        // and OnEnable, which come with SetActive(true) below.
        GameObject goScene = Placeholder("Intro", null, false);
        RPSceneIntro intro = goScene.AddComponent<RPSceneIntro>();
        for (int i = 1; i <= 4; ++i)
        {
            GameObject goStep = Placeholder("Step-" + i, goUIRoot, true);
            // Only steps 3 and 4 get the Animation and Quit Game children, each with an Animator.
            if (3 <= i)
            {
                Placeholder("Animation", goStep, true).AddComponent<Animator>();
                Placeholder("Quit Game", goStep, true).AddComponent<Animator>();
            }
            intro.goStep.Add(goStep);
        }
        intro.appVer = Placeholder("Label (Version)", goUIRoot, true).AddComponent<UILabel>();
        goScene.SetActive(true);
    }

    private void SetupLoading()
    {
        GameObject goUIRoot = new GameObject("UI Root");

        GameObject goScene = Placeholder("Loading", null, false);
        RPSceneLoading loading = goScene.AddComponent<RPSceneLoading>();
        loading.uiProgress = Placeholder("Progress Bar", goUIRoot, true).AddComponent<UIProgressBar>();
        loading.loadingMsg = Placeholder("Label (Loading)", goUIRoot, true).AddComponent<UILabel>();
        loading.goPopup = Placeholder("Popup", goUIRoot, true);
        m_loadingMsg = loading.loadingMsg;
        m_strLoadingText = m_loadingMsg.text;
        goScene.SetActive(true);
    }

    private void SetupWorldMap()
    {
        SetupPopupRoot();

        GameObject goScene = Placeholder("Worldmap", null, false);
        RPSceneWorldMap worldMap = goScene.AddComponent<RPSceneWorldMap>();
        worldMap.testingBtns = Placeholder("Testing Buttons", goScene, false);
        goScene.SetActive(true);
    }

    private void SetupStage()
    {
        GameObject goUIRoot = new GameObject("UI Root");
        Placeholder("SpritePosition", Placeholder("Blocks", goUIRoot, true), true);
        SetupPopupRoot();

        GameObject goScene = Placeholder("SceneStage", null, false);
        RPSceneStage stage = goScene.AddComponent<RPSceneStage>();
        stage.widgetTop = Placeholder("Anchor (Top)", goUIRoot, true).AddComponent<UIWidget>();
        stage.widgetBottom = Placeholder("Anchor (Bottom)", goUIRoot, true).AddComponent<UIWidget>();
        goScene.SetActive(true);

        GameObject goEditor = Placeholder("MapEditor", null, false);
        // editorMode is set while the object is still inactive, before the editor's Awake runs.
        goEditor.AddComponent<RPMapEditor>().editorMode = false;
        goEditor.SetActive(true);
    }

    private void SetupPopupRoot()
    {
        // Run announces each new child of "Panel (Blur UI)", which sits under a new "Blur UI
        // Root".
        m_tmPopupRoot = Placeholder("Panel (Blur UI)", new GameObject("Blur UI Root"), true).transform;
    }

    private static GameObject Placeholder(string strName, GameObject goParent, bool IsActive)
    {
        GameObject go = new GameObject(strName);
        go.SetActive(IsActive);
        if (null != goParent)
        {
            go.transform.parent = goParent.transform;
        }
        return go;
    }
}
