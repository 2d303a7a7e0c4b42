// Stand-in for the RENRELIA platform's Android plugin (com.evlerel.renrelia.unity.*) and the
// platform services behind it: a sign-in and platform service, not rebuilt. Each Java class the SDK
// calls is a class here of the same name whose public methods are the Java methods; all state is
// in memory, seeded from the JSON files beside this code, and asynchronous answers go back to the
// scripts by UnitySendMessage to the object the SDK named at init, on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace RenreliaPlugin
{
    public static class Platform
    {
        public const string Package = "com.evlerel.renrelia.unity.";

        /// <summary>All of the platform's state; Install makes a fresh one from the seed files.</summary>
        public static State S { get; private set; } = new State();

        /// <summary>
        /// Fresh state from the seed files, and every Java class of the plugin registered with the
        /// engine's Java registry.
        /// </summary>
        public static void Install()
        {
            S = new State();
            foreach (Type t in typeof(Platform).Assembly.GetTypes())
                if (t.Name.StartsWith("RenreliaUnity") && !t.IsAbstract)
                    AndroidJava.Register(Package + t.Name, Activator.CreateInstance(t));
        }

        /// <summary>A seed file beside this code (copied next to the program).</summary>
        public static JsonElement Seed(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "RenreliaPlugin", file);
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                return doc.RootElement.Clone();
        }

        /// <summary>Answers the callback registered under the handle: interface, method, arguments.</summary>
        public static void Callback(string cb, string method, int handle, Msg args)
        {
            Send("OnNativeCallback", new Msg().Str(cb).Str(method).Int(handle) + args.ToString());
        }

        /// <summary>Fires a listener set of the SDK (a RENRELIAEventListener member).</summary>
        public static void Event(string listenerSet, string method, Msg args = null)
        {
            Send("OnNativeEvent", new Msg().Str(listenerSet).Str(method) + (args == null ? "" : args.ToString()));
        }

        /// <summary>Tells the SDK the login state: logged in, member no, ticket, login type, state.</summary>
        public static void SendState()
        {
            Member m = S.LoggedIn;
            Send("OnNativeState", new Msg().Bool(m != null).Int(m == null ? 0 : m.MemberNo).Str(m == null ? "" : m.Ticket)
                .Int(m == null ? 0 : m.LoginType).Int(S.LoginState).ToString());
        }

        static void Send(string method, string message)
        {
            if (string.IsNullOrEmpty(S.ObjectName)) throw new InvalidOperationException("renreliaInit was not called");
            AndroidJava.UnitySendMessage(S.ObjectName, method, message);
        }
    }

    /// <summary>A platform member.</summary>
    public partial class Member
    {
        public long MemberNo;
        public string Nickname = "";
        public int LoginType;
        public string Ticket = "";
        public string IdpId = "";
    }

    /// <summary>The platform's state; each part of the plugin keeps its own members here.</summary>
    public partial class State
    {
        public string ObjectName;
        public int GameNo;
        public string GameId, GameVersion;
        public bool Initialized;
        /// <summary>RENRELIAState: 0 init, 1 online, 2 offline, 3 unavailable.</summary>
        public int LoginState;

        public readonly Dictionary<long, Member> Members = SeedMembers();
        public Member LoggedIn;
        long nextMemberNo = 4100000000L;

        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        int nextHandle = 1;

        /// <summary>Hands out a native object handle.</summary>
        public int Keep(object o)
        {
            objects[nextHandle] = o;
            return nextHandle++;
        }

        public T Get<T>(int handle) where T : class
        {
            return objects.TryGetValue(handle, out object o) ? o as T : null;
        }

        public bool Release(int handle) { return objects.Remove(handle); }

        public int LiveObjects { get { return objects.Count; } }

        static Dictionary<long, Member> SeedMembers()
        {
            Dictionary<long, Member> members = new Dictionary<long, Member>();
            // One list for both stand-ins: each account of the game server's seed is a member (its
            // "member" part; the nickname the account's unless the member's differs).
            foreach (JsonElement e in Platform.Seed("Seed.json").GetProperty("accounts").EnumerateArray())
            {
                JsonElement p = e.GetProperty("member");
                Member m = new Member
                {
                    MemberNo = long.Parse(e.GetProperty("account_id").GetString()),
                    Nickname = (p.TryGetProperty("nickname", out JsonElement n) ? n : e.GetProperty("nickname")).GetString(),
                    LoginType = p.GetProperty("loginType").GetInt32(),
                    IdpId = p.GetProperty("idpId").GetString()
                };
                members[m.MemberNo] = m;
            }
            return members;
        }

        public Member NewMember(int loginType, string nickname)
        {
            Member m = new Member { MemberNo = nextMemberNo++, LoginType = loginType, Nickname = nickname };
            Members[m.MemberNo] = m;
            return m;
        }

        public Member FindMember(long memberNo)
        {
            return Members.TryGetValue(memberNo, out Member m) ? m : null;
        }
    }
}
