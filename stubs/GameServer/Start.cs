// Stand-in for the game server's start-up states and its accounts' keeping: the server status (maintenance with its message and end, the online
// limit and its count, the app's version-up) as the host or a test sets it, the account transfer (account/migrate), and,
// given a file, the accounts (each with all it holds: User.cs) and the port kept there from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>A maintenance of the whole game from the server's start, with no end planned, while set.</summary>
        public bool Maintenance { get; set; }

        /// <summary>The maintenance's message and its planned end (Unix seconds; 0, none planned).</summary>
        public string MaintenanceMessage { get; set; } = "";
        public long MaintenanceEnd { get; set; }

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
            return Maintenance ? new List<object> { Api.map("target", 1L, "start_at", startedAt_, "end_plan_at", MaintenanceEnd, "message", MaintenanceMessage) } : new List<object>();
        }

        /// <summary>The port kept in the file.</summary>
        public static int KeptPort(string file)
        {
            return (int)(long)read(file)["port"];
        }

        /// <summary>Takes the accounts kept in the file, if any, and keeps them there (with the port) at the end.</summary>
        public void Keep(string file)
        {
            keptIn_ = file;
            if (!File.Exists(file)) return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file))) api_.Take(doc.RootElement.GetProperty("users").Deserialize<List<User>>(kept_g));
        }

        /// <summary>An account's transfer number and password, as the server prints them when it makes the account.</summary>
        public KeyValuePair<long, string> Transfer(long userId)
        {
            return api_.Transfer(userId);
        }

        void save()
        {
            if (keptIn_ == null) return;
            File.WriteAllText(keptIn_, JsonSerializer.Serialize(new Dictionary<string, object> { { "port", (long)Port }, { "users", api_.Users() } }, kept_g));
        }

        // The accounts' fields under their names in snake case; what a field holds as plain objects (maps, lists) is read back as plain objects.
        static readonly JsonSerializerOptions kept_g = new JsonSerializerOptions { IncludeFields = true, PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower, Converters = { new Plain() } };

        sealed class Plain : JsonConverter<object>
        {
            public override object Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                using (var doc = JsonDocument.ParseValue(ref reader)) return Body.fromJson(doc.RootElement);
            }

            public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
            {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
        }

        static Dictionary<string, object> read(string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file))) return (Dictionary<string, object>)Body.fromJson(doc.RootElement);
        }
    }

    sealed partial class Api
    {
        internal List<User> Users()
        {
            lock (users_) return users_.Values.ToList();
        }

        internal User Account(long userId)
        {
            lock (users_) return userId == Guest.UserId ? Guest : users_.Values.FirstOrDefault(u => u.UserId == userId);
        }

        internal KeyValuePair<long, string> Transfer(long userId)
        {
            lock (users_) return users_.Values.Where(u => u.UserId == userId).Select(u => new KeyValuePair<long, string>(u.MigrationNumber, u.Password)).First();
        }

        internal void Take(List<User> users)
        {
            lock (users_)
                foreach (var u in users)
                {
                    u.SessionId = newHex(16);
                    if (u.UserCode == 0) u.UserCode = newCode();
                    users_[u.Token] = u;
                    nextUserId_ = Math.Max(nextUserId_, u.UserId + 1);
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
