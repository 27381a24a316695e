// Does Unity's part for the game's scripts: the scene table, the prefab table and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Program
{
    public const string FirstScene = "Splash";

    // dotnet run --project host -- FRAMES [tap=OBJECT@FRAME ...] [swipe=OBJECT@FRAME ...] [key=NAME@FRAME ...]
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        List<KeyValuePair<int, Action>> inputs = new List<KeyValuePair<int, Action>>();
        foreach (string arg in args.Skip(1))
        {
            string[] parts = arg.Substring(arg.IndexOf('=') + 1).Split('@');
            Action input = null;
            if (arg.StartsWith("tap=")) input = () => Tap(parts[0]);
            if (arg.StartsWith("swipe=")) input = () => Swipe(parts[0]);
            if (arg.StartsWith("key=")) input = () => Key(parts[0]);
            if (input != null) inputs.Add(new KeyValuePair<int, Action>(int.Parse(parts[1]), input));
        }

        Start();
        // a swipe or a key steps the frames that it lasts itself
        for (int frame = Frame + 1; frame <= frames; frame = Frame + 1)
        {
            foreach (KeyValuePair<int, Action> input in inputs)
            {
                if (input.Key == frame) input.Value();
            }
            if (Frame < frame) Step();
            if (Application.QuitRequested) break;
        }
        PlayerPrefs.Save();
        Report();
        return 0;
    }

    // Frames stepped since the start.
    static int Frame;

    static void Step()
    {
        PlayerLoop.Step();
        Frame++;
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
        GameObject go = Find(objectName);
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

    // Drags from the named object in its swipe direction, over the frames of a swipe: the input goes to the
    // input receiver that swipes the object, its own or the first one among its parents (a card's list layout).
    public static bool Swipe(string objectName)
    {
        GameObject go = Find(objectName);
        SwipeHelper swipe = null;
        for (Transform holder = go == null ? null : go.transform; holder != null && swipe == null; holder = holder.parent) swipe = holder.GetComponent<SwipeHelper>();
        IInputReceiver receiver = swipe == null ? null : swipe.GetComponent(typeof(IInputReceiver)) as IInputReceiver;
        if (receiver == null)
        {
            Debug.LogWarning("Swipe: nothing swipes '" + objectName + "'");
            return false;
        }
        Debug.Log("Swipe: " + objectName);
        Ray ray = new Ray(go.transform.position + Vector3.back * 10f, Vector3.forward);
        Vector3 step = swipe.swipeDir.normalized * (swipe.decisionLength + swipe.swipeLength) / 4f;
        receiver.OnStartClick(true, ray.origin, ray);
        for (int i = 0; i < 4; i++)
        {
            Step();
            ray.origin += step;
            receiver.OnHoldClick(ray.origin, ray);
        }
        Step();
        receiver.OnEndClick(receiver.HitTest(ray), ray.origin, ray);
        return true;
    }

    // Holds the named key (a KeyCode) down for one frame.
    public static void Key(string keyName)
    {
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), keyName);
        Debug.Log("Key: " + keyName);
        Input.KeysDown.Add(key);
        Step();
        Input.KeysDown.Remove(key);
    }

    // The named active object; a card that a card layout shows is named card_ID by its card's id.
    static GameObject Find(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        if (go != null || !objectName.StartsWith("card_")) return go;
        GameObject view = GameObject.Find("card_view");
        if (view == null) return null;
        CardUIEntry card = view.GetComponent<CardView>().GetCardEntriesInLayout().Values.FirstOrDefault(entry =>
            entry.Info.Definition != null && "card_" + entry.Info.Definition.ID == objectName);
        return card == null ? null : card.gameObject;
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
        Debug.Log("Equipped hero: card '" + state.EquippedCard + "'" + (MainMenuController.DoesInstanceExist ? ", the menu shows " + SceneSingleton<MultiHeroHandler>.Instance.currentHero : ""));
        Debug.Log("Equipped cards: " + string.Join(", ", Singleton<GameController>.Instance.SelectedCards.Select(card => card.ID)));
        ReportRun();
    }
}
