using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Boomlagoon.Analytics;
using Boomlagoon.Analytics.GameAnalytics;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

// MonsuAnalytics' sessions and events as the game logs them, posted by the analytics dispatcher to a local service.
[Collection("Game")]
public class AnalyticsJobTests
{
    // An analytics service on a free local port: keeps each post (path, Authorization header, body) and answers ok. It stops by itself after a minute.
    private sealed class LocalService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Timer stop;
        public readonly ConcurrentQueue<Tuple<string, string, string>> Posts = new ConcurrentQueue<Tuple<string, string, string>>();
        public readonly string Address;

        public LocalService()
        {
            // Port 0 lets the system pick a free port. The probe is stopped so that the
            // HttpListener can bind to it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Address);
            listener.Start();
            // Closes the service after a minute, so that a hung test does not leave the listener
            // open.
            stop = new Timer(_ => Dispose(), null, 60000, Timeout.Infinite);
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose closes the listener, which ends the loop.
                try { context = await listener.GetContextAsync(); } catch { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Posts.Enqueue(Tuple.Create(context.Request.RawUrl, context.Request.Headers["Authorization"], body));
                byte[] ok = Encoding.UTF8.GetBytes("{\"status\":\"ok\"}");
                context.Response.OutputStream.Write(ok, 0, ok.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            stop.Dispose();
            // Dispose can run twice, from the timer and from the using block. The listener is
            // closed only while it still listens.
            if (listener.IsListening) listener.Close();
        }
    }

    /// <summary>
    /// Posts are matched by a path that holds GameKey and checked against a signature made with
    /// SecretKey.
    /// </summary>
    private static readonly string GameKey = Environment.GetEnvironmentVariable("MONSU_ANALYTICS_GAME_KEY") ?? string.Empty;
    private static readonly string SecretKey = Environment.GetEnvironmentVariable("MONSU_ANALYTICS_SECRET_KEY") ?? string.Empty;

    // The posted objects of one category (user posts carry one object, the others a bundle).
    private static JSONObject[] Sent(LocalService service, string category)
    {
        // Paths are "/1/" + GameKey + "/" + category.
        return service.Posts.Where(p => p.Item1 == "/1/" + GameKey + "/" + category)
            .SelectMany(p => category == "user" ? new[] { JSONObject.Parse(p.Item3) } : JSONArray.Parse(p.Item3).Select(v => v.Obj)).ToArray();
    }

    [Fact]
    public void ResumedSessionAndRunStartReachTheAnalyticsServiceSigned()
    {
        // Five hearts, less one for the run, is the value 4 the run start logs.
        JobSteps.Player.hearts = 5;
        JobSteps.Player.SaveGameStates();
        using (LocalService service = new LocalService())
        {
            try
            {
                // a resync sends the analytics events logged so far, but nothing leaves the game before a server address is set
                JobSteps.Resync();
                // Gives any stray post time to arrive before asserting that none did.
                Thread.Sleep(200);
                Assert.Empty(service.Posts);

                AnalyticsRequestDispatcher.ServerAddress = service.Address;
                // A pause and then a resume start the new session the run is logged in.
                PlayerLoop.SendToAll("OnApplicationPause", true);
                PlayerLoop.SendToAll("OnApplicationPause", false);
                JobSteps.Run(GameController.GameMode.Classic, 100f, 3, 1, 0);

                // the posts go out over the network while the game runs on
                Func<bool> arrived = () =>
                {
                    JSONObject run = Sent(service, "design").LastOrDefault(e => e.GetString("event_id") == "runStarted:heartsLeft");
                    return run != null && Sent(service, "user").Any(u => u.GetString("session_id") == run.GetString("session_id"));
                };
                Stopwatch clock = Stopwatch.StartNew();
                // Waits up to 20 seconds, stepping the player loop so that the dispatcher keeps
                // sending.
                while (!arrived() && clock.ElapsedMilliseconds < 20000)
                {
                    PlayerLoop.Step();
                    Thread.Sleep(20);
                }
                JSONObject runStarted = Sent(service, "design").Last(e => e.GetString("event_id") == "runStarted:heartsLeft");
                Assert.Equal(4, runStarted.GetNumber("value"));
                Assert.Equal("1.0.0.0" + Singleton<GameController>.Instance.TestingGroup, runStarted.GetString("build"));

                // the session the run was logged in is the one started on resume, with the player's user
                string session = runStarted.GetString("session_id");
                JSONObject started = Sent(service, "user").Last(u => u.GetString("session_id") == session);
                Assert.Equal(Singleton<GameController>.Instance.UserID, started.GetString("user_id"));
                Assert.Equal("Android", started.GetString("platform"));

                MessageEncrypter encrypter = new MessageEncrypter(SecretKey);
                // Every post's Authorization header is the hash of its body made with the secret
                // key.
                Assert.All(service.Posts, p => Assert.Equal(encrypter.GetHash(p.Item3), p.Item2));
            }
            finally
            {
                // Other tests must not post to this service once it is closed.
                AnalyticsRequestDispatcher.ServerAddress = string.Empty;
            }
        }
    }
}
