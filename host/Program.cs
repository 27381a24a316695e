// Does Unity's part for the game's scripts: the scene table, the prefab table and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Program
{
    public const string FirstScene = "Splash";

    // dotnet run --project host -- FRAMES [tap=OBJECT@FRAME ...]
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        List<KeyValuePair<int, string>> taps = new List<KeyValuePair<int, string>>();
        foreach (string arg in args.Skip(1))
        {
            if (!arg.StartsWith("tap=")) continue;
            string[] parts = arg.Substring(4).Split('@');
            taps.Add(new KeyValuePair<int, string>(int.Parse(parts[1]), parts[0]));
        }

        Start();
        for (int frame = 1; frame <= frames; frame++)
        {
            foreach (KeyValuePair<int, string> tap in taps)
            {
                if (tap.Key == frame) Tap(tap.Value);
            }
            PlayerLoop.Step();
            if (Application.QuitRequested) break;
        }
        PlayerPrefs.Save();
        Report();
        return 0;
    }

    // Registers the scenes and prefabs and loads the first scene.
    public static void Start()
    {
        // the game's server runs inside the client; its health check goes to this machine
        if (Environment.GetEnvironmentVariable("MONSU_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("MONSU_SERVER_URL", "http://localhost:8083/api/");
        }
        RegisterScenes();
        RegisterPrefabs();
        SceneTable.Loaded -= SceneLoaded;
        SceneTable.Loaded += SceneLoaded;
        SceneTable.Loaded -= IngameSceneLoaded;
        SceneTable.Loaded += IngameSceneLoaded;
        SceneTable.Load(FirstScene);
    }

    public static void RegisterScenes()
    {
        SceneTable.Register(FirstScene, () => { Make("splash", typeof(Splash)); Make("local_notifications", typeof(Boomlagoon.Monsu.Notifications.LocalNotificationScheduler)); });
        SceneTable.Register("splash_scene", () =>
        {
            GameObject scene = Make("splash_scene", typeof(SplashSceneInitialize));
            scene.GetComponent<SplashSceneInitialize>().dontDestroyNode = Make("dont_destroy", typeof(Boomlagoon.Localization.Localization), typeof(ScreenLogger));
            // the ambient music, kept across scenes: a clip for each ambient type
            Make("ambient_audio", typeof(AmbientAudioHandler)).GetComponent<AmbientAudioHandler>().ambientSoundDefinitions = Array.ConvertAll(
                (AmbientAudioHandler.AmbientAudioType[])Enum.GetValues(typeof(AmbientAudioHandler.AmbientAudioType)),
                type => new AmbientAudioHandler.AmbientAudioDefinition { type = type, clip = new AudioClip { name = "ambient_" + type } });
        });
        SceneTable.Register("initialize", () => Make("initialize", typeof(Initializer)));
        SceneTable.Register("main_menu", MainMenuScene.Build);
        SceneTable.Register("runner_view", BuildRunnerView);
    }

    public static void RegisterPrefabs()
    {
        SceneTable.Companions[typeof(ScalableText)] = new[] { typeof(BoundingBox) };
        Resources.Prefabs["achievement_notification"] = () =>
        {
            GameObject notification = Make("achievement_notification", typeof(Animation), typeof(AchievementsNotification));
            notification.GetComponent<Animation>().clip = Clip("achievement_show");
            notification.GetComponent<AchievementsNotification>().showAnimation = notification.GetComponent<Animation>();
            return notification;
        };
        Resources.Prefabs["loading_screen"] = () => Make("loading_screen", typeof(LoadingScreen));
        Resources.Prefabs["loading_screen_light"] = () => Make("loading_screen_light", typeof(LoadingScreen));
        RegisterIngamePrefabs();
        MainMenuScene.RegisterPrefabs();
    }

    // A root object carrying the given components.
    public static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // Hands a tap to the named object's input receiver, as the game's input code does after its raycast.
    public static bool Tap(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        IInputReceiver receiver = go == null ? null : go.GetComponent(typeof(IInputReceiver)) as IInputReceiver;
        if (receiver == null)
        {
            Debug.LogWarning("Tap: no input receiver on '" + objectName + "'");
            return false;
        }
        Debug.Log("Tap: " + objectName);
        Ray ray = new Ray(go.transform.position + Vector3.back * 10f, Vector3.forward);
        Vector2 position = Vector2.zero;
        receiver.OnStartClick(true, position, ray);
        receiver.OnEndClick(true, position, ray);
        return true;
    }

    static void SceneLoaded(string sceneName)
    {
        Debug.Log("Scene loaded: " + sceneName);
    }

    // Prints the player as GameState holds it.
    public static void Report()
    {
        GameState state = Singleton<GameState>.Instance;
        Debug.Log("Scene: " + SceneTable.LoadedLevelName);
        Debug.Log("User: " + Singleton<GameController>.Instance.UserID + " (newSession answered by the in-client server, new user: " + Server.Functions.GameStateProvider.Instance.isNewUser + ")");
        Debug.Log("Coins: " + state.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS)
            + ", gems: " + state.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS)
            + ", hearts: " + state.GameTickets.CurrentAmountInStorage);
        Debug.Log("Owned cards: " + string.Join(", ", state.OwnedCards.GetOwnedCardIds().Where(id => state.GetCardLevel(id) > 0).Select(id => id + " x" + state.GetCardCount(id) + " L" + state.GetCardLevel(id))));
        Debug.Log("Equipped cards: " + string.Join(", ", Singleton<GameController>.Instance.SelectedCards.Select(card => card.ID)));
        ReportRun();
    }
}
