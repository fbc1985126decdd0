// Stand-in for the game server's start-up states and its accounts' keeping: the server status (maintenance, the online
// limit and its count, the app's version-up) as the host or a test sets it, the account transfer (account/migrate), and,
// given a file, the accounts, the party and the port kept there from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>A maintenance of the whole game from the server's start, with no end planned, while set.</summary>
        public bool Maintenance { get; set; }

        /// <summary>The app's version-up the server asks for: 0 none (the default), 2 recommended, 3 forced (Login's VersionupStatus).</summary>
        public long VersionupStatus { get; set; }

        /// <summary>How many users may be online.</summary>
        public long LimitCount { get; set; } = 100000;

        /// <summary>How many others are online; one of them leaves at each server status asked for.</summary>
        public long Online { get; set; }

        readonly long startedAt_ = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        string keptIn_;

        internal long online()
        {
            lock (this) return Online > 0 ? Online-- : 0;
        }

        internal List<object> statuses()
        {
            return Maintenance ? new List<object> { Api.map("target", 1L, "start_at", startedAt_, "end_plan_at", 0L, "message", "") } : new List<object>();
        }

        /// <summary>The port kept in the file.</summary>
        public static int KeptPort(string file)
        {
            return (int)(long)read(file)["port"];
        }

        /// <summary>Takes the accounts and the party kept in the file, if any, and keeps them there (with the port) at the end.</summary>
        public void Keep(string file)
        {
            keptIn_ = file;
            if (!File.Exists(file)) return;
            var kept = read(file);
            api_.Take((List<object>)kept["users"]);
            lock (Party) Party.AddRange(((List<object>)kept["party"]).Cast<Dictionary<string, object>>());
            foreach (var kv in (Dictionary<string, object>)kept["party_first"]) PartyFirst[kv.Key] = (string)kv.Value;
        }

        /// <summary>An account's transfer number and password, as the server prints them when it makes the account.</summary>
        public KeyValuePair<long, string> Transfer(long userId)
        {
            return api_.Transfer(userId);
        }

        void save()
        {
            if (keptIn_ == null) return;
            lock (Party) File.WriteAllText(keptIn_, Body.WriteJson(Api.map("port", (long)Port, "users", api_.Users(), "party", Party.ToList<object>(), "party_first", PartyFirst)));
        }

        static Dictionary<string, object> read(string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file))) return (Dictionary<string, object>)Body.fromJson(doc.RootElement);
        }
    }

    sealed partial class Api
    {
        internal List<object> Users()
        {
            lock (users_) return users_.Values.Select(u => (object)map("token", u.Token, "uh", u.Uh, "user_id", u.UserId, "login_id", u.LoginId,
                "migration_number", u.MigrationNumber, "password", u.Password)).ToList();
        }

        internal KeyValuePair<long, string> Transfer(long userId)
        {
            lock (users_) return users_.Values.Where(u => u.UserId == userId).Select(u => new KeyValuePair<long, string>(u.MigrationNumber, u.Password)).First();
        }

        internal void Take(List<object> users)
        {
            lock (users_)
                foreach (Dictionary<string, object> u in users)
                {
                    users_[(string)u["token"]] = new User { Token = (string)u["token"], Uh = (string)u["uh"], UserId = (long)u["user_id"], LoginId = (long)u["login_id"],
                        SessionId = newHex(16), MigrationNumber = (long)u["migration_number"], Password = (string)u["password"] };
                    nextUserId_ = Math.Max(nextUserId_, (long)u["user_id"] + 1);
                }
        }

        // A transfer number and password the server holds hand over that account (status 0); any other pair is refused (status 1).
        Dictionary<string, object> migrate(Dictionary<string, object> param)
        {
            User user;
            lock (users_) user = users_.Values.FirstOrDefault(u => Equals(u.MigrationNumber, Convert.ToInt64(param["migration_number"])) && u.Password == (string)param["password"]);
            if (user == null) return map("status", 1L, "token", "", "uh", "", "user_id", 0L, "login_id", 0L);
            return map("status", 0L, "token", user.Token, "uh", user.Uh, "user_id", user.UserId, "login_id", user.LoginId);
        }
    }
}
