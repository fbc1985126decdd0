using System.Collections.Generic;
using UnityEngine;

namespace UserData
{
    /// <summary>
    /// The catalog entries the player has already looked at on this device: any other entry shows the
    /// NEW mark. Looking at one (setOld) clears its mark for good; the seen ids stay in PlayerPrefs.
    /// </summary>
    public sealed class NewMarkData
    {
        const string KEY = "NewMarkData.seen";

        HashSet<uint> seen_;

        public bool isNew(uint catId)
        {
            return !Seen.Contains(catId);
        }

        /// <summary>True when the entry was still new, i.e. when its mark changed.</summary>
        public bool setOld(uint catId)
        {
            if (!Seen.Add(catId)) return false;

            var ids = new List<string>();
            foreach (var id in seen_) ids.Add(id.ToString());
            PlayerPrefs.SetString(KEY, string.Join(",", ids.ToArray()));
            return true;
        }

        HashSet<uint> Seen
        {
            get {
                if (seen_ == null) {
                    seen_ = new HashSet<uint>();
                    foreach (var s in PlayerPrefs.GetString(KEY, "").Split(',')) {
                        uint id;
                        if (uint.TryParse(s, out id)) seen_.Add(id);
                    }
                }
                return seen_;
            }
        }
    }
}
