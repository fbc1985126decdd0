/*
 * Batches a player's party edits and sends a party to the server only when it differs from a saved
 * snapshot. open() snapshots every party in UserStatus's partySetting. The slot setters change
 * that live setting directly and record in lastModInfo_ which party (mode and index) is being
 * edited. When editing moves to another party, or refresh()/close() runs, the previous party is
 * compared with the snapshot; if it differs, a modify request is sent and the snapshot is retaken.
 * close() also clears the snapshot, so open() must run again before later edits can be detected.
 */
namespace Pages.Frame.PartyTop
{
    using Scenario.Home;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UserData;
    using WebApi;

    public class PartyEditManager : SelectBaseManager
    {
        /// <summary>
        /// Party with edits not yet checked against the snapshot; null when nothing is pending. Set
        /// by setLastMode and cleared by refresh.
        /// </summary>
        private ModInfo? lastModInfo_;

        private bool isForceAwake_;
        public int showingNormalPartyIdx;
        private PrePartySetting prePartySetting_ = new PrePartySetting();

        public PartyEditManager()
        {
        }

        public static PartyEditManager Instance
        {
            get { return Singleton<PartyEditManager>.Instance; }
        }

        /// <summary>
        /// Read-once flag: reading returns the stored value and resets it to false, so only the
        /// first read after a set sees true.
        /// </summary>
        public bool IsForceAwake
        {
            get
            {
                var ret = isForceAwake_;
                isForceAwake_ = false;
                return ret;
            }
            set { isForceAwake_ = value; }
        }

        public UserData.WepList WeaponList
        {
            get { return UserStatus.Instance.weaponList; }
        }

        public UserData.EquipList EquipmentList
        {
            get { return UserStatus.Instance.equipmentList; }
        }

        public PlayerParty PartySetting
        {
            get { return UserStatus.Instance.partySetting; }
        }

        /// <summary>
        /// Each slot index maps to a unit_id holding the character's catalog key, or "none" for an
        /// empty slot, and the mode becomes the party_type string. An unknown mode stops with an
        /// error and sends nothing. The request starts one frame later and shows a connecting
        /// effect while it runs; cb is invoked when the response arrives.
        /// </summary>
        public void partyModifyApi(PlayerParty.Mode partyType, int partyIdx,
                   System.Action cb = null)
        {
            var party = getParty(partyType, partyIdx);
            Dictionary<int, Dictionary<string, string>> slots = new Dictionary<int, Dictionary<string, string>>();
            foreach (var item in party.Units)
            {
                Dictionary<string, string> slot = new Dictionary<string, string>();
                if (item.Value.Character == null)
                    slot.Add("unit_id", "none");
                else
                    slot.Add("unit_id", Singleton<CatalogTableAccessor>.Instance.getKeyFromHash(item.Value.Character.Id));
                slots.Add(item.Key, slot);
            }
            string strMode;
            if (partyType == PlayerParty.Mode.Normal)
                strMode = "normal";
            else if (partyType == PlayerParty.Mode.Multi)
                strMode = "multi";
            else if (partyType == PlayerParty.Mode.Favorite)
                strMode = "favorite";
            else if(partyType == PlayerParty.Mode.Rental)
                strMode = "rental";
            else
            {
                Diagnostics.Error.stop(
                "invalid party mode : " + partyType);
                return;
            }

            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("party_type", strMode);
            parameter.Add("party_number", partyIdx);
            parameter.Add("slots", slots);
            // パーティを変更したときの処理
            Observable.ReturnUnit()
                .DelayFrame(1)
                .Subscribe(_ =>
                {
                    Common.LoadingEffect.Handle loadingHandle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
                    Caller.api_party_modify(parameter, null, false).Subscribe(_2 =>
                    {
                        loadingHandle?.Dispose(); loadingHandle = null;
                        cb?.Invoke();
                    });
                });
        }

        /// <summary>
        /// Sends only when isChange finds a difference, then retakes the snapshot at once, before
        /// the deferred request has answered. With no difference, cb is never invoked.
        /// </summary>
        private void partyModify(PlayerParty.Mode partyType, int partyIdx,
                   System.Action cb = null)
        {
            if (prePartySetting_.isChange(partyType, partyIdx, PartySetting))
            {
                partyModifyApi(partyType, partyIdx, cb);
                prePartySetting_.updatePrePartySetting(PartySetting);
            }
        }

        /// <summary>
        /// Must run before editing: with no snapshot, isChange returns false and no edit is ever
        /// sent.
        /// </summary>
        public void open()
        {
            prePartySetting_.updatePrePartySetting(PartySetting);
        }

        /// <summary>
        /// Clears lastModInfo_ after the check so the same party is not checked twice; cb runs only
        /// if a request is actually sent.
        /// </summary>
        public void refresh(System.Action cb = null)
        {
            if (!lastModInfo_.HasValue)
                return;
            partyModify(lastModInfo_.Value.partyType, lastModInfo_.Value.partyIdx, cb);
            this.lastModInfo_ = null;
        }

        /// <summary>
        /// Repeated edits to the same mode and index return early and drop their cb. Switching to
        /// another party first flushes the previous one, with cb attached to that flush.
        /// </summary>
        private void setLastMode(PlayerParty.Mode partyType, int partyIdx,
                   System.Action cb = null)
        {
            if (lastModInfo_.HasValue)
            {
                if (lastModInfo_.Value.partyType == partyType &&
                   lastModInfo_.Value.partyIdx == partyIdx)
                {
                    return;
                }
            }
            refresh(cb);
            lastModInfo_ = new ModInfo {
                partyType=partyType,
                partyIdx=partyIdx,
            };
        }

        /// <summary>
        /// Flushes before clearing the snapshot; in the other order isChange would find no snapshot
        /// and skip the send.
        /// </summary>
        public void close()
        {
            HomeStageManager.InstanceOrNull?.HomePlayer?.resetNodeCache();
            refresh();
            prePartySetting_.clear();
        }

        /// <summary>
        /// charaId 0 means empty. The loop finds the first empty slot at or before slotIdx and
        /// fills that slot instead, keeping the party packed toward slot 0; only if there is none
        /// is slotIdx itself written. Example: A, empty, empty with D picked for slot 2 gives A, D,
        /// empty. Non-Normal modes use party index 0 here.
        /// </summary>
        public void setSlotCharacter(PlayerParty.Mode partyType, int partyIdx, int slotIdx, uint charaId)
        {
            setLastMode(partyType, partyIdx);
            var settings = UserStatus.Instance.partySetting;
            var players = UserStatus.Instance.characterList;
            var party = settings.getParty(partyType, partyType != PlayerParty.Mode.Normal ? 0: partyIdx);
            bool flag = true;
            for (int i = 0; i < slotIdx + 1; ++i)
            {
                if (party.getPlayerSetting(i) != null && party.getPlayerSetting(i).Character == null)
                {
                    var setting = (charaId != 0) ? players[charaId] : null;
                    party.setPlayerSetting(i, setting);
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                var setting = (charaId != 0) ? players[charaId] : null;
                party.setPlayerSetting(slotIdx, setting);
            }

            // Clearing a slot pulls later characters forward: A, B, C with slot 1 cleared becomes
            // A, C, empty.
            if (charaId == 0)
            {
                setEmptyPlayerSetting(partyType, partyIdx, slotIdx);
            }

        }
        /// <summary>
        /// Recursive shift: while this slot is empty and the next of the three slots holds a
        /// character, that unit is copied down, the next slot is emptied and the check repeats from
        /// it, ending at index 2. When called from setSlotCharacter, setLastMode sees the same
        /// party and returns early.
        /// </summary>
        private void setEmptyPlayerSetting(PlayerParty.Mode partyType, int partyIdx, int slotIdx)
        {
            setLastMode(partyType, partyIdx);
            //空白を下位キャラで埋める
            var party = PartySetting.getParty(partyType, partyIdx);
            var nextIndex = slotIdx + 1;
            if (party.getPlayerSetting(slotIdx).Character == null &&
                nextIndex < 3 &&
                party.getPlayerSetting(nextIndex).Character != null)
            {
                party.setPlayerSetting(slotIdx, new UserData.Unit(party.getPlayerSetting(nextIndex)));
                party.setPlayerSetting(nextIndex, (Chara)null);
                setEmptyPlayerSetting(partyType, partyIdx, nextIndex);
            }
        }

        public bool isPartyJoinPermit(PlayerParty.Mode partyType, int partyIdx, int slotIdx, uint actressId)
        {
            return -1 == getOverlapPartySlot(partyType, partyIdx, slotIdx, actressId);
        }

        /// <summary>
        /// Empty slots and slotIdx itself are skipped, so putting a character back into its own
        /// slot is not reported as a clash. The result is the first other slot with the same
        /// ActressId, or -1.
        /// </summary>
        public int getOverlapPartySlot(PlayerParty.Mode partyType, int partyIdx, int slotIdx, uint actressId)
        {
            var party = PartySetting.getParty(partyType, partyIdx);
            foreach (var p in party.Units)
            {
                //スロットにキャラがいなければ未検査
                if (p.Value.Character == null) continue;
                //同一のactressIdかつ変更箇所以外の場合
                if (actressId == p.Value.Character.ActressId
                    && p.Key != slotIdx)
                {
                    return p.Key;
                }
            }
            return -1;
        }

        public Party getParty(PlayerParty.Mode partyType, int partyIdx)
        {
            return PartySetting.getParty(partyType, partyIdx);
        }

        public UserData.Unit getPartySlot(PlayerParty.Mode partyType, int partyIdx, int slotIdx)
        {
            var party = PartySetting.getParty(partyType, partyIdx);

            return party != null ? party.getPlayerSetting(slotIdx) : null;
        }

        public void setPartySlot(PlayerParty.Mode partyType, int partyIdx, int slotIdx, UserData.Unit setting,
                   System.Action cb = null)
        {
            setLastMode(partyType, partyIdx, cb);
            var party = PartySetting.getParty(partyType, partyIdx);
            if (party != null)
                party.setPlayerSetting(slotIdx, setting);
        }

        /// <summary>
        /// Identifies one party by mode and index for lastModInfo_.
        /// </summary>
        private struct ModInfo
        {
            public PlayerParty.Mode partyType;
            public int partyIdx;
        }

        /// <summary>
        /// Snapshot of the parties as last opened or sent, kept as character Ids so that later
        /// changes to the live settings can be compared with it.
        /// </summary>
        private class PrePartySetting
        {
            public PrePartySetting()
            {
            }
            /// <summary>
            /// Slot index maps to character Id, with 0 for an empty slot.
            /// </summary>
            private Dictionary<
                PlayerParty.Mode,
                // index,player設定
                Dictionary<int, Dictionary<int, uint>>
                > playerSetting_ =
                new Dictionary<PlayerParty.Mode, Dictionary<int, Dictionary<int, uint>>>();

            /// <summary>
            /// Reports a difference only when both the snapshot and the live party exist. It first
            /// compares how many slots hold a non-zero Id, which catches characters added or
            /// removed, then compares Ids slot by slot. Example: snapshot 5, 7, 0 against live 7,
            /// 5, empty has two filled slots on each side, so the count passes and slot 0 (7 vs 5)
            /// returns true.
            /// </summary>
            public bool isChange(
                PlayerParty.Mode type,
                int index,
                PlayerParty setting)
            {
                var settingIds = getId(type, index);
                var parties = setting.getParty(type, index);
                if (parties != null &&settingIds != null)
                {
                    if (settingIds.Values.Where(x => x != 0).Count() != parties.Units.Values.Where(x => x.Character != null && x.Character.Id != 0).Count())
                    {
                        return true;
                    }
                    foreach (var party in parties.Units)
                    {
                        if (settingIds.ContainsKey(party.Key)
                            && party.Value.Character != null)
                        {
                            var ret = party.Value.Character.Id != settingIds[party.Key];
                            if (ret)
                                return ret;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Rebuilds the whole snapshot from every mode and party, not only the edited one.
            /// </summary>
            public void updatePrePartySetting(
                PlayerParty setting)
            {
                playerSetting_.Clear();
                foreach (var partiesPair in setting.parties)
                {
                    Dictionary<int, Dictionary<int, uint>> parties = new Dictionary<int, Dictionary<int, uint>>();
                    foreach (var party in partiesPair.Value)
                    {
                        Dictionary<int, uint> players = new Dictionary<int, uint>();
                        foreach (var player in party.Value.Units)
                        {
                            if (player.Value.Character != null)
                            {
                                players.Add(player.Key,
                                            player.Value.Character.Id);
                            }
                            else
                            {
                                players.Add(player.Key,
                                            0);
                            }
                        }
                        parties.Add(
                            party.Key,
                            players);
                    }
                    playerSetting_.Add(partiesPair.Key, parties);
                }
            }

            public void clear()
            {
                playerSetting_.Clear();
            }

            /// <summary>
            /// A null result makes isChange report no change.
            /// </summary>
            private Dictionary<int, uint> getId(
                PlayerParty.Mode type,
                int index)
            {
                // Only a negative index is rejected here; a team that is not stored is caught by the
                // key lookups below.
                if (0 > index)
                {
                    return null;
                }
                if (!playerSetting_.ContainsKey(type))
                {
                    return null;
                }
                if (!playerSetting_[type].ContainsKey(index))
                {
                    return null;
                }
                return playerSetting_[type][index];
            }
        }
    }

}
