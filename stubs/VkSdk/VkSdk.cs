// Stands in for the VK channel SDK (init, login, pay, missing orders, ads, more games, exit).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Answers like the channel SDK: logged in with a local user whose id is kept in PlayerPrefs,
/// pay answers <see cref="PayAnswer"/> (unpaid by default), ads answer <see cref="AdWatchedAnswer"/>
/// (not watched by default) and exit answers <see cref="ExitAnswer"/> (cancelled by default).
/// Callbacks come on the next frame, as the SDK sends them back to the game's main thread.
/// </summary>
public class VkSdk
{
    public delegate void SdkInitEvent(bool flag);
    public delegate void SdkLoginEvent(bool flag, int channelId, string userName, string userId, string token);
    public delegate void SdkPayEvent(bool flag, string orderId, string receipt);
    public delegate void SdkCheckMissingOrderEvent(string missingOrders);
    public delegate void SdkWatchAdEvent(bool flag);
    public delegate void SdkExitEvent(bool flag);

    public const string UserIdKey = "VkSdk.userId";
    public const int LocalChannelId = 0;

    // Answers a test may set before the game calls.
    public static bool InitAnswer = true;
    public static bool LoginAnswer = true;
    public static bool PayAnswer = false;
    public static bool AdReadyAnswer = true;
    public static bool AdWatchedAnswer = false;
    public static bool ExitAnswer = false;
    public static readonly Queue<string> MissingOrders = new Queue<string>();

    // What the game has asked, for tests to read.
    public static readonly List<string> PayRequests = new List<string>();
    public static int AdsPlayed { get; private set; }
    public static int MoreGamesOpened { get; private set; }

    public bool useOriginNotEnoughGems = true;
    public bool useSdkExit = true;

    private static VkSdk instance;
    private static CallbackReceiver receiver;
    private static readonly Queue<Action> pendingCallbacks = new Queue<Action>();
    private SdkInitEvent relogCallback;
    private int orderNumber;

    public static VkSdk Instance
    {
        get
        {
            if (instance == null || receiver == null)
            {
                Initialize();
            }
            return instance;
        }
    }

    public static void Initialize()
    {
        if (instance == null)
        {
            instance = new VkSdk();
        }
        if (receiver == null)
        {
            var go = new GameObject("VkSdkCallbackReceiver");
            UnityEngine.Object.DontDestroyOnLoad(go);
            receiver = go.AddComponent<CallbackReceiver>();
        }
    }

    /// <summary>Forgets the SDK state and the answers set by a test.</summary>
    public static void Reset()
    {
        if (receiver != null)
        {
            UnityEngine.Object.Destroy(receiver.gameObject);
        }
        instance = null;
        receiver = null;
        pendingCallbacks.Clear();
        InitAnswer = true;
        LoginAnswer = true;
        PayAnswer = false;
        AdReadyAnswer = true;
        AdWatchedAnswer = false;
        ExitAnswer = false;
        MissingOrders.Clear();
        PayRequests.Clear();
        AdsPlayed = 0;
        MoreGamesOpened = 0;
    }

    /// <summary>Runs the callbacks waiting for the next frame.</summary>
    public static void DeliverCallbacks()
    {
        int count = pendingCallbacks.Count;
        for (int i = 0; i < count; i++)
        {
            pendingCallbacks.Dequeue()();
        }
    }

    /// <summary>Tells the game that the channel session was lost and it has to log in again.</summary>
    public void SignalRelog()
    {
        SdkInitEvent callback = relogCallback;
        Post(() => { if (callback != null) callback(true); });
    }

    public void InitSDK(SdkInitEvent initCallback, SdkInitEvent relogCallback)
    {
        this.relogCallback = relogCallback;
        bool answer = InitAnswer;
        Post(() => { if (initCallback != null) initCallback(answer); });
    }

    public void Login(SdkLoginEvent loginCallback)
    {
        bool answer = LoginAnswer;
        string userId = answer ? GetLocalUserId() : string.Empty;
        string userName = answer ? Environment.UserName : string.Empty;
        string token = answer ? Guid.NewGuid().ToString("N") : string.Empty;
        Post(() => { if (loginCallback != null) loginCallback(answer, LocalChannelId, userName, userId, token); });
    }

    public void Pay(SdkPayEvent payCallback, string purchaseType, string productId, string channelProductId, string descriptionId, float price, string extra)
    {
        PayRequests.Add(purchaseType);
        bool answer = PayAnswer;
        string orderId = answer ? "local-" + (++orderNumber) + "-" + Guid.NewGuid().ToString("N") : string.Empty;
        string receipt = answer ? "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + productId + "\",\"channelProductId\":\"" + channelProductId + "\"}" : string.Empty;
        Post(() => { if (payCallback != null) payCallback(answer, orderId, receipt); });
    }

    /// <summary>Answers once for each order paid but not delivered; nothing when there is none.</summary>
    public void CheckMissingOrder(SdkCheckMissingOrderEvent missingOrderCallback)
    {
        if (MissingOrders.Count == 0)
        {
            return;
        }
        string order = MissingOrders.Dequeue();
        Post(() => { if (missingOrderCallback != null) missingOrderCallback(order); });
    }

    public bool IsAdReady()
    {
        return AdReadyAnswer;
    }

    public void PlayAd(SdkWatchAdEvent adCallback)
    {
        AdsPlayed++;
        bool answer = AdWatchedAnswer;
        Post(() => { if (adCallback != null) adCallback(answer); });
    }

    public void Exit(SdkExitEvent exitCallback)
    {
        bool answer = ExitAnswer;
        Post(() => { if (exitCallback != null) exitCallback(answer); });
    }

    public void MoreGameButtonClicked()
    {
        MoreGamesOpened++;
        Debug.Log("VkSdk: more games page opened");
    }

    private static string GetLocalUserId()
    {
        if (!PlayerPrefs.HasKey(UserIdKey))
        {
            PlayerPrefs.SetString(UserIdKey, "vk-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(UserIdKey);
    }

    private static void Post(Action callback)
    {
        pendingCallbacks.Enqueue(callback);
    }

    private class CallbackReceiver : MonoBehaviour
    {
        private void Update()
        {
            DeliverCallbacks();
        }
    }
}
