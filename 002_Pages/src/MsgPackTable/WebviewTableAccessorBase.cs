//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
namespace MsgPackTable {
    /// <summary>
    /// Reads text columns from a loaded table by key: an id, a URL per platform and a title. Each
    /// getter has string-key and uint-key overloads that read the same fixed column index, and
    /// every one returns string.Empty when no row matches.
    /// </summary>
    public class WebviewTableAccessorBase : MsgPackTableAccessorBase {
        public WebviewTableAccessorBase(string tableName, bool isResources = false)
        {
            // Loads through the base reset with the table name plus ".json", the bare name and the
            // resources flag.
            base.reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            var map = @get(key);
            // Because a missing row gives string.Empty, an absent row and an empty stored string
            // look the same to callers.
            if (map == null) return string.Empty;
            // A direct cast, so the stored value must be a string or null, or an
            // InvalidCastException is thrown.
            return (string)map[3208210256u];
        }
        public string getUrlAndroid(string key)
        {
            var map = @get(key);
            if (map == null) return string.Empty;
            // Each platform's URL sits in its own column; the getter called decides which one is
            // read.
            return (string)map[1788225730u];
        }
        public string getUrlIOS(string key)
        {
            var map = @get(key);
            if (map == null) return string.Empty;
            return (string)map[3792118542u];
        }
        public string getTitle(string key)
        {
            var map = @get(key);
            if (map == null) return string.Empty;
            return (string)map[724990059u];
        }

        /// <summary>
        /// Same column indices as the string-key getters; a change to one set must be made in the
        /// other.
        /// </summary>
        public string getId(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[3208210256u];
        }
        public string getUrlAndroid(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[1788225730u];
        }
        public string getUrlIOS(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[3792118542u];
        }
        public string getTitle(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[724990059u];
        }
    }
}
