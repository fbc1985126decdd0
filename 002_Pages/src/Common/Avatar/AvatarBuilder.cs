/*
 * Builds a character model in stages. The overloaded load methods first turn a unit, chara,
 * actress or custom costume into body, arm and leg part ids plus attachment ids, sorted by
 * category and filtered by the AvatarSetting flags. createLoadStream then returns a cold
 * observable. Each subscription releases the previous model and pulls the controller, shadow,
 * parts, clips, humanoid avatar and attachments from the shared cache in that order; setupAvatar
 * assembles them. Every cache entry taken is recorded in heldIds_ so that release can return it.
 * The arguments are stored so that isEqual and addNewAnimation can work from the last build.
 */
namespace Common.Avatar
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// Builds one character model from asset bundles: the body, arm and leg parts blended on the
    /// body's skeleton, the attachments (weapons, special skill, accessories, part options), the
    /// clips of the states it plays and its shadow, all through the shared AvatarAssetsCache.
    /// </summary>
    public class AvatarBuilder : IDisposable
    {
        /// <summary>
        /// Shared arm and leg ids used when neither the request nor the character supplies one.
        /// </summary>
        protected const string ARM_DEFAULT_EQUIP_ID = "arm_default";
        protected const string LEG_DEFAULT_EQUIP_ID = "leg_default";
        /// <summary>
        /// Part option ids that start with this are skipped unless the ArmVer or LegVer flag is
        /// set.
        /// </summary>
        protected const string VARNIER_PREFIX_ID = "vnr";

        // Keys of the parts in the set the provider reads.
        private const int BODY_KEY = 1;
        private const int ARM_KEY = 2;
        private const int LEG_KEY = 3;

        /// <summary>
        /// The shared cache; every asset taken from it must go back through release.
        /// </summary>
        protected AvatarAssetsCache cache_;
        protected AvatarSetting currentSetting_;
        /// <summary>
        /// Keyed by BODY_KEY, ARM_KEY and LEG_KEY; filled by setPartsSet.
        /// </summary>
        protected Dictionary<int, AvatarAssetsCache.BlendingParts> avatarPartsSet_;
        /// <summary>
        /// Keyed by table id, so an id seen twice keeps the last entry. Custom parts are kept apart
        /// in customPartsSet_.
        /// </summary>
        protected Dictionary<string, AvatarAssetsCache.AttachmentParts> attachPartsSet_;
        protected Dictionary<string, AvatarAssetsCache.AttachmentParts> customPartsSet_;
        protected List<int> loadResourceHashNames_;
        /// <summary>
        /// States whose clips are already loaded; addNewAnimation skips these.
        /// </summary>
        protected List<string> loadStateNames_;
        protected AnimationSelector animSelect_;

        /// <summary>
        /// Null until setupAvatar runs and again after release; while it is null, addNewAnimation
        /// loads nothing.
        /// </summary>
        private AvatarAnimation animMng_;
        private GameObject shadowObj_;
        /// <summary>
        /// Every cache id this builder took, one entry per take. release returns each entry once,
        /// so duplicates are released as often as they were added.
        /// </summary>
        private List<string> heldIds_ = new List<string>();
        /// <summary>
        /// Chooses synchronous or asynchronous animator override setup in setupAvatar.
        /// </summary>
        private bool immediatelyLoad_;

        // What was asked for, to match a cached builder (isEqual) and to load more states.
        private uint chrBaseIdHash_;
        private string[] partsIds_ = new string[0];
        private string[] attachmentIds_ = new string[0];
        private string[] customPartsIds_ = new string[0];
        private string shortWepId_;
        private string longWepId_;
        private string spSkillId_;
        private AnimationRule.Param animParam_;

        /// <summary>
        /// setup is virtual and runs from this base constructor, so an override runs before the
        /// derived constructor body and cannot rely on fields that body assigns.
        /// </summary>
        public AvatarBuilder()
        {
            setup();
        }

        public GameObject AvatarRoot { get; protected set; }
        public AliceAvatarProvider AvatarProvider { get; protected set; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Records the last request even when no root exists.
        /// </summary>
        public bool IsVisible { get; private set; } = true;

        /// <summary>
        /// Creates the root GameObject and provider right away, so the builder owns a scene object
        /// from construction until Dispose.
        /// </summary>
        protected virtual void setup()
        {
            cache_ = Singleton<AvatarAssetsCache>.Instance;

            AvatarRoot = new GameObject("avatar");
            AvatarProvider = AvatarRoot.AddComponent<AliceAvatarProvider>();

            avatarPartsSet_ = new Dictionary<int, AvatarAssetsCache.BlendingParts>();
            attachPartsSet_ = new Dictionary<string, AvatarAssetsCache.AttachmentParts>();
            customPartsSet_ = new Dictionary<string, AvatarAssetsCache.AttachmentParts>();

            loadResourceHashNames_ = new List<int>();
            loadStateNames_ = new List<string>();

            animSelect_ = new AnimationSelector();
        }

        /// <summary>A unit's character as the battle shows it.</summary>
        public IObservable<GameObject> load(UserData.Unit unit, AvatarSetting setting, AnimationRule.Param ruleParam)
        {
            // A battle unit gets no preset state names and an asynchronous override setup.
            return load(unit.Character, setting, null, false, ruleParam);
        }

        /// <summary>A character with its costume, armament, special skill and accessories.</summary>
        public IObservable<GameObject> load(UserData.Chara chara, AvatarSetting setting, string[] animStateNames, bool immediatelyLoad = false, AnimationRule.Param ruleParam = null)
        {
            // Part ids are body, arm and leg in that order; a null arm or leg is replaced later by
            // the character's default.
            var attachTbl = AvatarattachmentTableAccessor.Instance;
            var wepTbl = Weapon_BaseTableAccessor.Instance;
            var partsIds = new[] {
                Costume_BaseTableAccessor.Instance.getId(chara.CostumeId),
                chara.ArmEquip == null ? null : Equipment_BaseTableAccessor.Instance.getKeyFromHash(chara.ArmEquip.Id),
                chara.LegEquip == null ? null : Equipment_BaseTableAccessor.Instance.getKeyFromHash(chara.LegEquip.Id),
            };
            var attachmentIds = new List<string>();
            if (chara.WepShort != null) attachmentIds.Add(wepTbl.getAttachmentId(chara.WepShort.Id));
            if (chara.WepLong != null) attachmentIds.Add(wepTbl.getAttachmentId(chara.WepLong.Id));
            // A special skill id of 0 means none, so nothing is added for it.
            if (chara.SpSklId != 0) attachmentIds.Add(SkillactiveTableAccessor.Instance.getId(chara.SpSklId));
            // Avatar attachment hashes are turned into keys; the inner load sorts every id by
            // category.
            attachmentIds.AddRange(chara.getAvatarAttachments().Select(i => attachTbl.getKeyFromHash(i)));
            return load(chara.Id, partsIds, attachmentIds.ToArray(), animStateNames, setting, ruleParam, immediatelyLoad);
        }

        /// <summary>An actress in one of her costumes, at home.</summary>
        public IObservable<GameObject> load(string actressKey, uint charaBaseId, int costumeNum, string[] accessoryIds, string[] animStateNames, bool addPhysCol, bool immediatelyLoad)
        {
            // Takes the first costume row matching the actress and costume number. If none
            // matches, bodyId is null and subscribing to the result throws.
            var cosTbl = Costume_BaseTableAccessor.Instance;
            var actressHash = ActressTableAccessor.Instance.getHashFromKey(actressKey);
            var bodyId = cosTbl.HashKeys
                .Where(i => cosTbl.getActressId(i) == actressHash && cosTbl.getCostumeNumber(i) == costumeNum)
                .Select(i => cosTbl.getKeyFromHash(i))
                .FirstOrDefault();
            // The accessory ids go in as attachment ids, and the inner load picks them out by
            // category.
            var setting = AvatarSetting.create(AliceAvatar.ModelMode.Home, addPhysCol);
            return load(charaBaseId, new[] { bodyId, null, null }, accessoryIds, animStateNames, setting, null, immediatelyLoad);
        }

        /// <summary>A costume with tops and bottoms of its own (the custom home modes).</summary>
        public IObservable<GameObject> load(uint charaBaseId, string costumeId, string topsId, string btmsId, string[] attachmentIds, AliceAvatar.ModelMode modelMode, string[] animStateNames, bool addPhysCol)
        {
            var setting = AvatarSetting.create(modelMode, addPhysCol);
            // Tops and bottoms take the arm and leg slots. They are used only when the setting
            // loads Arm or Leg; otherwise the character's defaults are used.
            return load(charaBaseId, new[] { costumeId, topsId, btmsId }, attachmentIds, animStateNames, setting, null, false);
        }

        /// <summary>
        /// Sorts the attachments by category: one short weapon, one long weapon and one special
        /// skill (a later id of a category wins), accessories, custom parts and the options each
        /// arm and leg part declares; what the setting does not load is left out.
        /// </summary>
        protected IObservable<GameObject> load(uint chrBaseIdHash, string[] partsIds, string[] attachmentIds, string[] animStateNames, AvatarSetting setting, AnimationRule.Param ruleParam, bool immediatelyLoad)
        {
            var attachTbl = AvatarattachmentTableAccessor.Instance;
            var partsTbl = AvatarpartsTableAccessor.Instance;
            var accessoryTbl = Accessory_BaseTableAccessor.Instance;

            var chrId = partsIds[0];
            var charaTbl = Chara_BaseTableAccessor.Instance;
            // Example: a null arm id, or one given while the Arm flag is off, falls back to the
            // character's default arm, and then to ARM_DEFAULT_EQUIP_ID.
            var armId = !string.IsNullOrEmpty(partsIds[1]) && setting.isLoad(AvatarSetting.LoadPartsFlag.Arm)
                ? partsIds[1] : getDefaultEquipId(charaTbl.getDefaultArm(chrBaseIdHash), ARM_DEFAULT_EQUIP_ID);
            var legId = !string.IsNullOrEmpty(partsIds[2]) && setting.isLoad(AvatarSetting.LoadPartsFlag.Leg)
                ? partsIds[2] : getDefaultEquipId(charaTbl.getDefaultLeg(chrBaseIdHash), LEG_DEFAULT_EQUIP_ID);

            var shortWepId = string.Empty;
            var longWepId = string.Empty;
            var spSkillId = string.Empty;
            var otherAttachmentIds = new List<string>();
            var accessoryIds = new List<string>();
            var customPartsIds = new List<string>();

            // Reads the option attachments that an arm or leg row lists. Unknown part ids and
            // empty entries add nothing.
            Action<string, bool> setupPartsAttachment = (partsId, isLoadVernier) => {
                var attachIds = partsTbl.containsKey(partsId) ? partsTbl.getAttachID(partsId) : null;
                if (attachIds == null) return;
                foreach (var attachId in attachIds) {
                    if (string.IsNullOrEmpty(attachId)) continue;
                    if (!isLoadVernier && attachId.StartsWith(VARNIER_PREFIX_ID)) continue;
                    otherAttachmentIds.Add(attachId);
                }
            };
            if (setting.isLoad(AvatarSetting.LoadPartsFlag.ArmOpt)) {
                setupPartsAttachment(armId, setting.isLoad(AvatarSetting.LoadPartsFlag.ArmVer));
            }
            if (setting.isLoad(AvatarSetting.LoadPartsFlag.LegOpt)) {
                setupPartsAttachment(legId, setting.isLoad(AvatarSetting.LoadPartsFlag.LegVer));
            }

            // The accessory table is checked first, so an id found there counts as an accessory
            // even when the attachment table also has it. Ids in neither table are dropped.
            foreach (var attachId in attachmentIds ?? new string[0]) {
                if (string.IsNullOrEmpty(attachId)) continue;
                if (accessoryTbl.containsKey(attachId)) {
                    if (setting.isLoad(AvatarSetting.LoadPartsFlag.Accessory)) accessoryIds.Add(attachId);
                    continue;
                }
                if (!attachTbl.containsKey(attachId)) continue;
                switch (attachTbl.getCategoryType(attachId)) {
                case "shortWeapon":
                    // A later id of the same category replaces an earlier one. With the flag off,
                    // the slot stays empty.
                    shortWepId = setting.isLoad(AvatarSetting.LoadPartsFlag.ShortWep) ? attachId : string.Empty;
                    break;
                case "longWeapon":
                    longWepId = setting.isLoad(AvatarSetting.LoadPartsFlag.LongWep) ? attachId : string.Empty;
                    break;
                case "spSkill":
                    spSkillId = setting.isLoad(AvatarSetting.LoadPartsFlag.Sp) ? attachId : string.Empty;
                    break;
                case "accessory":
                    if (setting.isLoad(AvatarSetting.LoadPartsFlag.Accessory)) accessoryIds.Add(attachId);
                    break;
                case "customParts":
                    // Custom parts are kept whatever the setting says.
                    customPartsIds.Add(attachId);
                    break;
                }
            }

            // Accessory ids are turned into attachment keys in place; chrId comes back unchanged.
            chrId = setupAccessoryAndCustomParts(chrId, accessoryIds, customPartsIds, setting);
            AvatarProvider.init();

            // Empty slots and duplicates are removed. Custom parts stay out of this list and are
            // loaded together with it later.
            var loadIds = new[] { shortWepId, longWepId, spSkillId }
                .Concat(accessoryIds).Concat(otherAttachmentIds)
                .Where(i => !string.IsNullOrEmpty(i))
                .Distinct()
                .ToArray();
            return createLoadStream(chrBaseIdHash, new[] { chrId, armId, legId }, shortWepId, longWepId, spSkillId,
                loadIds, customPartsIds.ToArray(), animStateNames, setting, ruleParam, immediatelyLoad);
        }

        /// <summary>The character's own default arm or leg; the shared default when the character has none.</summary>
        private static string getDefaultEquipId(uint equipHash, string sharedDefault)
        {
            // A hash of 0 means the character has no default of its own.
            var key = equipHash == 0 ? null : Equipment_BaseTableAccessor.Instance.getKeyFromHash(equipHash);
            return string.IsNullOrEmpty(key) ? sharedDefault : key;
        }

        /// <summary>Turns the accessories into the attachments they show and puts them among the attachments.</summary>
        protected string setupAccessoryAndCustomParts(string chrId, List<string> accessoryIds, List<string> customPartsIds, AvatarSetting setting)
        {
            // Stored here so that convertAccessoryToAttach, which can be overridden, can read the
            // accessory mode.
            currentSetting_ = setting;
            convertAccessoryToAttach(accessoryIds);
            return chrId;
        }

        /// <summary>Accessory ids become attachment ids; accessories kept out of battle are dropped in battle.</summary>
        protected virtual void convertAccessoryToAttach(List<string> accessoryList)
        {
            var acsTbl = Accessory_BaseTableAccessor.Instance;
            var attachTbl = AvatarattachmentTableAccessor.Instance;
            // Walks backwards so RemoveAt does not shift entries not yet visited. Ids missing from
            // the accessory table are left as they are.
            for (var i = accessoryList.Count - 1; i >= 0; --i) {
                if (!acsTbl.containsKey(accessoryList[i])) continue;
                var hash = acsTbl.getHashFromKey(accessoryList[i]);
                if (currentSetting_ != null && currentSetting_.AcsMode == AvatarSetting.AccessoryMode.Battle && acsTbl.getIsExcludedBattle(hash)) {
                    accessoryList.RemoveAt(i);
                    continue;
                }
                accessoryList[i] = attachTbl.getKeyFromHash(acsTbl.getAttachmentId(hash));
            }
        }

        private IObservable<GameObject> createLoadStream(uint chrBaseIdHash, string[] partsIds, string shortWepId, string longWepId, string spSkillId,
            string[] attachmentIds, string[] customPartsIds, string[] animStateNames, AvatarSetting setting, AnimationRule.Param ruleParam, bool immediatelyLoad)
        {
            // Nothing loads until the observable is subscribed, and each subscription runs the
            // whole build again.
            return Observable.Create<GameObject>(obs => {
                // Whatever this builder held goes first, so a second subscription rebuilds from scratch.
                releaseAvatar();
                // Checked after the previous model has been released, so an empty body id leaves
                // the builder empty.
                if (string.IsNullOrEmpty(partsIds[0])) {
                    throw new Exception("chrIdが存在しません");
                }
                // These are stored for isEqual and addNewAnimation. They describe the last build
                // even if that build fails later.
                chrBaseIdHash_ = chrBaseIdHash;
                partsIds_ = partsIds;
                attachmentIds_ = attachmentIds;
                customPartsIds_ = customPartsIds;
                shortWepId_ = shortWepId;
                longWepId_ = longWepId;
                spSkillId_ = spSkillId;
                animParam_ = ruleParam;
                currentSetting_ = setting;
                immediatelyLoad_ = immediatelyLoad;

                // Until the avatar is done, disposing the subscription frees what was loaded so far.
                var releaser = new MultipleAssignmentDisposable { Disposable = Disposable.Create(release) };
                RuntimeAnimatorController ctrl = null;
                GameObject shadow = null;
                GameObject humanoid = null;
                AvatarAssetsCache.BlendingParts[] blendParts = null;
                Dictionary<string, AnimationClip> animations = null;

                // Each Do records what it took before the next load starts, so a failure or
                // disposal partway through releases only what was actually taken.
                var stream = cache_.loadAnimatorController()
                    .Do(c => { ctrl = c; heldIds_.Add(AvatarAssetsCache.ALL_STATES_ANIMATION_CONTROLLER); })
                    .SelectMany(_ => setting.EnableShadow ? cache_.loadShadow(setting.IsHQShadow) : Observable.Return<GameObject>(null))
                    .Do(s => { shadow = s; if (s != null) heldIds_.Add(s.name); })
                    .SelectMany(_ => cache_.loadAllParts(partsIds))
                    .Do(p => {
                        blendParts = p;
                        heldIds_.AddRange(partsIds);
                        // The part set is filled early so that release can destroy these prefabs
                        // if a later step fails.
                        setPartsSet(p);
                    })
                    .SelectMany(_ => {
                        // Clip names depend on the loaded parts and the weapon and skill ids, so
                        // clips can only load after the parts.
                        var clipNames = animSelect_.getAnimClipPairs(setting, animStateNames, chrBaseIdHash, blendParts, shortWepId, longWepId, spSkillId, ruleParam);
                        return cache_.loadAnimations(clipNames);
                    })
                    .Do(a => {
                        animations = a;
                        if (animStateNames != null) loadStateNames_.AddRange(animStateNames);
                    })
                    .SelectMany(_ => setting.IsHumanoid ? cache_.loadHumanoidAvatarPrefab() : Observable.Return<GameObject>(null))
                    .Do(h => { humanoid = h; if (h != null) heldIds_.Add(h.name); })
                    .SelectMany(_ => cache_.loadAllAttachmentParts(attachmentIds.Concat(customPartsIds).Distinct().ToArray()))
                    .Select(attaches => {
                        heldIds_.AddRange(attaches.Select(i => i.TableId));
                        setupAvatar(blendParts, attaches, animations, ctrl, setting, shadow);
                        var anim = AvatarProvider.BodyAnimator;
                        if (anim != null) {
                            // Uses the humanoid prefab's avatar when the setting is humanoid;
                            // otherwise a generic avatar is built from the model.
                            anim.avatar = humanoid != null
                                ? humanoid.GetComponent<Animator>().avatar
                                : Core.Mesh.SkinMeshUtility.createGenericAvatar(AvatarProvider.Avatar.gameObject);
                        }
                        // Done: from here the avatar outlives the subscription.
                        releaser.Disposable = Disposable.Empty;
                        return AvatarRoot;
                    });
                // Disposing the result ends the load and, until the build completes, runs release.
                return new CompositeDisposable(stream.Subscribe(obs), releaser);
            });
        }

        /// <summary>
        /// Puts the loaded pieces together: the arm and leg skins on the body's skeleton, the
        /// attachments under the body, the clips into the body's animator, then the provider.
        /// </summary>
        protected void setupAvatar(AvatarAssetsCache.BlendingParts[] blendParts, AvatarAssetsCache.AttachmentParts[] attaches,
            Dictionary<string, AnimationClip> animations, RuntimeAnimatorController ctrl, AvatarSetting setting, GameObject shadow)
        {
            // blendParts needs at least three entries, with the body at index 0.
            setPartsSet(blendParts);
            var body = blendParts[0];
            body.Prefab.transform.SetParent(AvatarRoot.transform, false);
            if (body.Avatar != null) {
                body.Avatar.Setting = setting;
            }
            // Arm and leg prefabs go under the body. Their skins are merged onto the body's
            // skeleton, and their root bone is pointed at the body.
            for (var i = 1; i < blendParts.Length; ++i) {
                blendParts[i].Prefab.transform.SetParent(body.Prefab.transform, false);
                if (blendParts[i].SkinMesh != null && blendParts[i].SkinMesh.Skins != null) {
                    Core.Mesh.SkinMeshUtility.mergeSkinnedMeshes(blendParts[i].SkinMesh.Skins, body.Prefab, setting.IsHumanoid);
                    blendParts[i].SkinMesh.setRootBone(body.Prefab);
                }
            }
            foreach (var attach in attaches) {
                attach.Prefab.transform.SetParent(body.Prefab.transform, false);
                // Custom parts go into their own set, and only attachPartsSet_ is passed to the
                // provider below.
                if (attach.Category == "customParts") {
                    customPartsSet_[attach.TableId] = attach;
                } else {
                    attachPartsSet_[attach.TableId] = attach;
                }
            }

            animMng_ = new AvatarAnimation();
            var anim = body.Avatar != null ? body.Avatar.Anim : null;
            if (immediatelyLoad_) {
                animMng_.setupOverride(anim, ctrl, animations, cache_);
            } else {
                // The asynchronous setup is tied to AvatarRoot's lifetime, so destroying the root
                // stops it.
                animMng_.setupOverrideAsync(anim, ctrl, animations, cache_).Subscribe().AddTo(AvatarRoot);
            }

            AvatarProvider.setup(avatarPartsSet_, attachPartsSet_, animMng_, setting);
            foreach (var attach in attaches) {
                // The special skill is set up after the provider's own setup.
                if (attach.Category == "spSkill") AvatarProvider.setupSp(attach);
            }

            if (shadow != null) {
                // The scene gets a copy of the cached shadow, which release destroys; the cached
                // original goes back through heldIds_.
                shadowObj_ = UnityEngine.Object.Instantiate(shadow);
                shadowObj_.transform.SetParent(AvatarRoot.transform, false);
                AvatarProvider.setShadow(shadowObj_);
            }
            setSpringManagerActive(setting.EnablePhisycs);
        }

        private void setPartsSet(AvatarAssetsCache.BlendingParts[] blendParts)
        {
            // Needs at least three entries; the indexes match the body, arm and leg order used
            // everywhere.
            avatarPartsSet_[BODY_KEY] = blendParts[0];
            avatarPartsSet_[ARM_KEY] = blendParts[1];
            avatarPartsSet_[LEG_KEY] = blendParts[2];
        }

        /// <summary>Loads the clips of states the avatar does not play yet into its animator.</summary>
        public IObservable<Unit> addNewAnimation(IEnumerable<string> animStateNames)
        {
            // Example: with state A loaded, asking for A, B, B loads only B.
            var newStates = animStateNames.Where(i => !loadStateNames_.Contains(i)).Distinct().ToArray();
            // Before a build has finished, this completes at once without loading anything.
            if (animMng_ == null || newStates.Length == 0) {
                return Observable.ReturnUnit();
            }
            var parts = new[] { avatarPartsSet_[BODY_KEY], avatarPartsSet_[ARM_KEY], avatarPartsSet_[LEG_KEY] };
            // Reuses the setting, ids and rule parameters stored by the last build, so the new
            // clips match the current model.
            var clipNames = animSelect_.getAnimClipPairs(currentSetting_, newStates, chrBaseIdHash_, parts, shortWepId_, longWepId_, spSkillId_, animParam_);
            return cache_.loadAnimations(clipNames).Select(clips => {
                // Names are recorded only after the clips arrive. animMng_ is checked again
                // because a release may have happened meanwhile.
                loadStateNames_.AddRange(newStates);
                animMng_?.addAnimation(clips);
                return Unit.Default;
            });
        }

        /// <summary>Shows or hides the whole model; with coAuto the auto wink follows (on only where the setting has it).</summary>
        public void setVisible(bool visible, bool coAuto = false, bool copyToOriginal = false)
        {
            IsVisible = visible;
            // With no root, only IsVisible changes.
            if (AvatarRoot == null) return;
            AvatarRoot.SetActive(visible);
            var avatar = AvatarProvider != null ? AvatarProvider.Avatar : null;
            if (coAuto && avatar != null && currentSetting_ != null) {
                avatar.EnableWink = visible && currentSetting_.EnableAutoWink;
            }
        }

        /// <summary>Turns the springs of every part on (from their rest pose) or off.</summary>
        public void setSpringManagerActive(bool active)
        {
            foreach (var parts in avatarPartsSet_.Values) {
                parts.setSpringManagerActive(active);
                // Reset runs only when turning on, so the springs start from their rest pose.
                if (active) parts.resetSplingManager();
            }
        }

        /// <summary>Stops the springs where they are, or lets them run on from there.</summary>
        public void setPauseSpringManager(bool pause)
        {
            foreach (var parts in avatarPartsSet_.Values) {
                // No reset here, so resuming continues from where the springs stopped.
                parts.setSpringManagerActive(!pause);
            }
        }

        /// <summary>Whether this builder holds the model these arguments would build.</summary>
        public bool isEqual(uint chrBaseIdHash, string bodyPartsId, string armId, string legId, IEnumerable<string> attachmentIds,
            IEnumerable<string> customPartsIds, AvatarSetting setting, AnimationRule.Param animParam)
        {
            // A disposed or never-built builder matches nothing.
            if (IsDisposed || currentSetting_ == null || chrBaseIdHash_ != chrBaseIdHash) return false;
            if (partsIds_[0] != bodyPartsId || partsIds_[1] != armId || partsIds_[2] != legId) return false;
            if (!currentSetting_.isEqual(setting)) return false;
            // Attachment lists are compared as sets, so order and duplicates do not matter.
            if (!sameSet(attachmentIds_, attachmentIds) || !sameSet(customPartsIds_, customPartsIds)) return false;
            // Two null rule parameters match; exactly one null does not.
            if (animParam_ == null || animParam == null) return animParam_ == animParam;
            return animParam_.startDemoRuleType == animParam.startDemoRuleType
                && animParam_.clearDemoRuleType == animParam.clearDemoRuleType
                && animParam_.partyIndex == animParam.partyIndex
                && animParam_.startCutDemoIndex == animParam.startCutDemoIndex;
        }

        private static bool sameSet(IEnumerable<string> lhs, IEnumerable<string> rhs)
        {
            // A null list counts as empty.
            var l = new HashSet<string>(lhs ?? new string[0]);
            return l.SetEquals(rhs ?? new string[0]);
        }

        /// <summary>Frees the model and gets the provider ready for another.</summary>
        public void releaseAvatar()
        {
            release();
            if (AvatarProvider != null) {
                // Leaves the provider ready to be used again, unlike Dispose.
                AvatarProvider.init();
            }
        }

        /// <summary>Destroys what was built and gives back every asset this builder held.</summary>
        protected void release()
        {
            // Animations are released first, then the prefabs and the shadow copy are destroyed,
            // and only then are the cache entries returned.
            if (animMng_ != null) {
                animMng_.release(cache_);
                animMng_ = null;
            }
            foreach (var parts in avatarPartsSet_.Values) {
                if (parts != null && parts.Prefab != null) UnityEngine.Object.Destroy(parts.Prefab);
            }
            foreach (var attach in attachPartsSet_.Values.Concat(customPartsSet_.Values)) {
                if (attach.Prefab != null) UnityEngine.Object.Destroy(attach.Prefab);
            }
            if (shadowObj_ != null) {
                UnityEngine.Object.Destroy(shadowObj_);
                shadowObj_ = null;
            }
            avatarPartsSet_.Clear();
            attachPartsSet_.Clear();
            customPartsSet_.Clear();
            loadStateNames_.Clear();
            // Returns one cache reference for each recorded take.
            heldIds_.ForEach(i => cache_.release(i));
            heldIds_.Clear();
        }

        public void Dispose()
        {
            // Safe to call more than once; later calls do nothing.
            if (IsDisposed) return;
            releaseAvatar();
            if (AvatarRoot != null) {
                UnityEngine.Object.Destroy(AvatarRoot);
            }
            AvatarRoot = null;
            AvatarProvider = null;
            IsDisposed = true;
        }
    }
}
