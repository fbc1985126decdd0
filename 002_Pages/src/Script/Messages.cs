/*
 * Keeps a table of message texts keyed by string, where each entry maps a language code to its
 * text. The indexer returns the text for the language chosen at construction, and getMessage()
 * also fills in bracketed variable names from a state's environment. Entries come from add(),
 * which numbers them by table size, or from a JSON-shaped dictionary through load(), which
 * replaces the table, or bind(), which merges into it. serialize() and deserialize() mirror each
 * other: newlines are written as a backslash-n pair under a "message" root and turned back into
 * newlines on reading.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace Script
{
    public class Messages
    {
        /// <summary>
        /// Root key under which serialize() nests the table and under which deserialize() looks for
        /// it.
        /// </summary>
        private static readonly string tableRootKeyName_g = "message";

        /// <summary>
        /// Maps each message key to a Dictionary&lt;string, object&gt; of language code to string;
        /// the indexer and serialize() cast entries to that shape.
        /// </summary>
        private Dictionary<string, object> collection_ = new Dictionary<string, object>();

        private string language_ = "jp";

        public Messages(string lang)
        {
            language_ = lang;
        }
        public Messages()
        {
        }

        /// <summary>
        /// Builds the key from the current entry count, so prefix "intro" with three entries gives
        /// "intro:3". Dictionary.Add throws if that key already exists, which can happen after
        /// bind() has inserted a key of the same form.
        /// </summary>
        public string add(string prefix, string value)
        {
            string key = collection_.Count.ToString();
            if (key != null && string.Empty != key)
            {
                key = prefix + ":" + key;
            }

            Dictionary<string, object> column = new Dictionary<string, object>();
            // Removes only one newline at the very start and one at the very end, so "\nHi\n\n" is
            // stored as "Hi\n".
            column.Add("jp", Regex.Replace(value, @"\A\n|\n\z", string.Empty));
            collection_.Add(key, column);
            return key;
        }

        public bool isExist(string key)
        {
            if (collection_ == null)
            {
                return false;
            }
            return collection_.ContainsKey(key);
        }

        public string this[string key]
        {
            get
            {
                if (!collection_.ContainsKey(key))
                {
                    return string.Empty;
                }

                var table = collection_[key];
                var dict = (Dictionary<string, object>)table;
                // Returns an empty string when the entry has no text for the current language; only
                // "jp" is ever written by add().
                object text;
                if (!dict.TryGetValue(language_, out text))
                {
                    return string.Empty;
                }
                return (string)text;
            }
        }

        /// <summary>
        /// Looks up the text for the current language and substitutes variables; a missing key or
        /// language yields an empty string.
        /// </summary>
        public string getMessage(string key, StateStack.State state)
        {
            return replaseVariable(this[key], state);
        }

        private string replaseVariable(string str, StateStack.State state)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            // Matches "[name]" or a comma list such as "[a,b]", where each name starts with a
            // letter or underscore; a bare "@" also matches and is returned unchanged.
            Regex r = new Regex(@"(\[)([a-zA-Z_])([a-zA-Z_0-9])*(\]|((,)([a-zA-Z_])([a-zA-Z_0-9])*)*(\]))|@");
            MatchEvaluator function = m =>
            {
                if (m.Value == "@")
                {
                    return m.Value;
                }
                // Rewrites "[a,b]" as "[a],[b]", splits on commas, strips the brackets and reads
                // each name from the environment. With a = 3 and b = 4 the match becomes "34",
                // since the values are joined with no separator.
                string[] dims = new Regex(@",").Replace(m.Value, @"],[").Split(',').Select(i => state.Env.getVariable(new Regex(@"\[|\]").Replace(i, string.Empty)).ToString()).ToArray();
                string result = string.Join(string.Empty, dims);
                return result != null ? result.ToString() : string.Empty;
            };
            return r.Replace(str, function);
        }

        public void clear()
        {
            collection_.Clear();
        }


        private static Dictionary<string, object> serialize(Dictionary<string, object> table)
        {
            Dictionary<string, object> messages = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in table)
            {
                var inColumn = new Dictionary<string, object>();
                var column = (Dictionary<string, object>)pair.Value;
                foreach (var collection in column)
                {
                    // Writes each newline as the two characters backslash and n, which
                    // deserialize() turns back into a newline.
                    var inValue = ((string)collection.Value).Replace("\n", @"\n");
                    inColumn.Add(collection.Key, inValue);
                }
                messages.Add(pair.Key, inColumn);
            }


            Dictionary<string, object> in_table_ = new Dictionary<string, object>();
            in_table_.Add(tableRootKeyName_g, messages);
            return in_table_;
        }

        private static Dictionary<string, object> deserialize(Dictionary<string, object> in_table)
        {
            // Returns null when the root "message" key is absent, so load() then leaves the table
            // empty and isExist reports false.
            if (in_table == null || !in_table.ContainsKey(tableRootKeyName_g))
            {
                return null;
            }
            var table = (Dictionary<string, object>)in_table[tableRootKeyName_g];

            Dictionary<string, object> message = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in table)
            {
                var outColumn = new Dictionary<string, object>();
                // Each entry must be a dictionary of strings; any other shape throws an
                // invalid-cast exception, which load() lets through and bind() swallows.
                var column = (Dictionary<string, object>)pair.Value;
                foreach (var collection in column)
                {
                    string value = (string)collection.Value;
                    // Any backslash-n pair becomes a newline, including one that was literal text
                    // before serialize().
                    var outValue = value.Replace("\\n", "\n");
                    outColumn.Add(collection.Key, outValue);
                }
                message.Add(pair.Key, outColumn);
            }

            return message;
        }

        public string serialize()
        {
            return Json.Serialize(serialize(collection_));
        }

        /// <summary>
        /// Replaces the whole table; input without the root key leaves it empty. Returns true
        /// whenever it does not throw.
        /// </summary>
        public bool load(Dictionary<string, object> json)
        {
            collection_ = Script.Messages.deserialize(json) ?? new Dictionary<string, object>();
            return true;
        }

        /// <summary>
        /// Adds entries to the current table. A null result from deserialize() or a duplicate key
        /// throws inside the try and is swallowed, so entries added before the failure stay and
        /// true is still returned.
        /// </summary>
        public bool bind(Dictionary<string, object> json)
        {
            try
            {
                var append = Script.Messages.deserialize(json);

                foreach (var item in append)
                {
                    collection_.Add(item.Key, item.Value);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

    }
}
