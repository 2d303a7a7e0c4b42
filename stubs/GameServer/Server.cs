// Stand-in for the game's server (the one A.GameServerClient talks to): plain HTTP on 127.0.0.1. The client posts
// a request's JSON to /<request name>; the answer is JSON with "result" ("ok", "created", "no data"
// or the reason it failed) and the keys the client reads. The login gives a session key that later
// requests carry in the "Session" header. All state is in memory, seeded from Seed.json beside this
// code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo>();
        readonly Handlers target;

        public int Port { get; private set; }
        /// <summary>host:port, as the client's server address setting takes it.</summary>
        public string Address { get { return "127.0.0.1:" + Port; } }
        public State State { get; private set; }

        /// <summary>
        /// Starts answering on 127.0.0.1 at the port (0: the seed's "port" setting, or a free one
        /// when that is 0 too), with fresh state from the seed file.
        /// </summary>
        public static Server Start(int port = 0, string seedPath = null)
        {
            return new Server(port, seedPath ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "Seed.json"));
        }

        Server(int port, string seedPath)
        {
            JsonObject seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
            State = new State(seed);
            target = new Handlers(State);
            foreach (MethodInfo m in typeof(Handlers).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (m.Name.EndsWith("_req")) handlers[m.Name] = m;

            if (port == 0 && seed["port"] != null) port = (int)seed["port"];
            Port = port != 0 ? port : FreePort();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception) { }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string name = ctx.Request.Url.AbsolutePath.Trim('/');
            string body;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            JsonObject answer = Handle(name, body, ctx.Request.Headers["Session"]);
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>One request: its handler's answer, or the reason it failed in "result".</summary>
        public JsonObject Handle(string name, string body, string session)
        {
            lock (State)
            {
                try
                {
                    if (!handlers.TryGetValue(name, out MethodInfo m)) throw new Fail("unknown request : " + name);
                    JsonObject req;
                    try { req = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body).AsObject(); }
                    catch (Exception) { throw new Fail("invalid request : " + name); }
                    Call call = new Call(req, session, State);
                    JsonObject answer = (JsonObject)m.Invoke(target, new object[] { call });
                    if (answer["result"] == null) answer["result"] = "ok";
                    return answer;
                }
                catch (TargetInvocationException e) when (e.InnerException is Fail f)
                {
                    return new JsonObject { ["result"] = f.Message };
                }
                catch (TargetInvocationException e)
                {
                    return new JsonObject { ["result"] = "server error : " + e.InnerException.Message };
                }
                catch (Fail f)
                {
                    return new JsonObject { ["result"] = f.Message };
                }
            }
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }

    /// <summary>A failed rule: its message is the answer's "result".</summary>
    public sealed class Fail : Exception
    {
        public Fail(string result) : base(result) { }
    }

    /// <summary>One request as a handler sees it: its fields and the caller's account.</summary>
    public sealed class Call
    {
        public readonly JsonObject Req;
        readonly string session;
        readonly State state;

        public Call(JsonObject req, string session, State state)
        {
            Req = req;
            this.session = session;
            this.state = state;
        }

        /// <summary>The logged-in account's key ("id:type").</summary>
        public string Key
        {
            get
            {
                if (session == null || !state.Sessions.TryGetValue(session, out string key)) throw new Fail("not logged in");
                return key;
            }
        }

        /// <summary>The logged-in account; fails when the user is not made yet.</summary>
        public Account Me
        {
            get
            {
                if (!state.Accounts.TryGetValue(Key, out Account a)) throw new Fail("no such user");
                return a;
            }
        }

        JsonNode Field(string key)
        {
            JsonNode v = Req[key];
            if (v == null) throw new Fail("missing field : " + key);
            return v;
        }

        public int Int(string key)
        {
            try { return (int)Field(key).AsValue().GetValue<double>(); }
            catch (Fail) { throw; }
            catch (Exception) { throw new Fail("invalid field : " + key); }
        }

        public string Str(string key)
        {
            try { return Field(key).GetValue<string>(); }
            catch (Fail) { throw; }
            catch (Exception) { throw new Fail("invalid field : " + key); }
        }

        public bool Bool(string key)
        {
            try { return Field(key).GetValue<bool>(); }
            catch (Fail) { throw; }
            catch (Exception) { throw new Fail("invalid field : " + key); }
        }

        public JsonArray Arr(string key)
        {
            JsonArray a = Field(key) as JsonArray;
            if (a == null) throw new Fail("invalid field : " + key);
            return a;
        }

        /// <summary>The account named by friend_account_id and friend_account_type.</summary>
        public Account Friend()
        {
            string key = Str("friend_account_id") + ":" + Str("friend_account_type");
            if (!state.Accounts.TryGetValue(key, out Account a)) throw new Fail("no such account");
            return a;
        }
    }
}
