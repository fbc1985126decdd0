/*
 * Configures a shared bottom holder panel for several editing screens: weapon and equipment
 * loadout, costume and accessories, presents, special skills and choosing a character. Each show
 * method builds one ElemList per category into elemInfos_ and saves the values it may need to
 * restore on cancel. It then passes RootBase.show a set of closures for select, submit, cancel,
 * whether submit is allowed and whether the list is enabled. Those closures change the character
 * at once while the user picks, so cancel has to write back the saved state. setBGMode swaps
 * background objects separately, and setup must run before update.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.SelectCatWin;

namespace Common.UI.BtmCatHolder {

/// <summary>
/// Background, views and tabs are wired in the inspector; the show methods reconfigure the same
/// instance for each screen.
/// </summary>
[AddComponentMenu("Common/UI/BtmCatHolder/Root")]
public sealed class Root : RootBase {
    /// <summary>コスチューム用タブ</summary>
    [SerializeField] Common.UI.TabButton.Root costumeTab_;
    /// <summary>武器装備用タブ</summary>
    [SerializeField] Common.UI.TabButton.Root armamentTab_;
    /// <summary>背景のオブジェ</summary>
    [SerializeField] BGVisObjs[] bgVisList_;
    /// <summary>コストビュー</summary>
    [SerializeField] CostView costView_;
    /// <summary>装飾品コストビュー</summary>
    [SerializeField] AcsCostView acsCostView_;
    /// <summary>装飾品リストビュー</summary>
    [SerializeField] AcsListView acsListView_;

    /// <summary>背景のオブジェクト</summary>
    [System.Serializable]
    struct BGVisObj {
        /// <summary>表示/非表示を切り替えるオブジェクト</summary>
        public GameObject target;
        /// <summary>切り替え時にスプライトを変更する</summary>
        public Sprite sprite;
        /// <summary>切り替え時にマテリアルを変更する</summary>
        public Material mat;
    }
    /// <summary>背景モードに合わせるオブジェクト</summary>
    [System.Serializable] struct BGVisObjs { public BGVisObj[] list; }

    /// <summary>
    /// Rebuilt by every show method; the costume tab's handler uses a tab index as the index into
    /// this array, so the array's order must match the tab order.
    /// </summary>
    ElemList[] elemInfos_;

    /// <summary>背景モード</summary>
    public enum BGMode {
        /// <summary>
        /// These values double as 1-based indices into bgVisList_: Home uses entry 0 and Hanger
        /// uses entry 1.
        /// </summary>
        Home = 1,
        Hanger = 2,
    }
    /// <summary>背景モード</summary>
    BGMode bgMode_;

    /// <summary>
    /// 背景モードを設定
    /// <para>タブで指定されている場合は、そのタブの変更を実行するだけに留めておくと良いです</para>
    /// </summary>
    public void setBGMode(BGMode mode)
    {
        if (bgMode_ == mode)
            return;

        // ビューを反映
        for (int i = 0; i < bgVisList_.Length; ++i)
        {
            // The entry for the requested mode is skipped here, so it is not hidden and then shown
            // again below. For example, with mode Hanger (2) only entry 0 is deactivated.
            if (i + 1 == (int)mode)
                continue;
            foreach (var bv in bgVisList_[i].list)
                bv.target.SetActive(false);
        }
        {
            // Converts the mode to its array index, so Hanger gives n = 1.
            int n = (int)mode - 1;
            foreach (var bv in bgVisList_[n].list)
            {
                bv.target.SetActive(true);
                // Objects with no sprite are only activated. The material is applied only together
                // with a sprite.
                if (bv.sprite != null)
                {
                    var targetImage = bv.target.GetComponent<global::UI.UIImageEx>();
                    // A target without UIImageEx is left active with its old image and logs a
                    // warning instead of failing the whole switch.
                    if (targetImage == null)
                    {
                        Diagnostics.Error.warn();
                        continue;
                    }
                    targetImage.sprite = bv.sprite;
                    if (bv.mat != null)
                        targetImage.material = bv.mat;
                }
            }
        }
    }

    // ◇メンバー関数の呼出しについて◇
    //  ListのActive云々はシチュ毎で一々switchせず、RootBase.show(...)の責務とした
    /// <summary>
    /// 武器・装備構成変更モード
    /// </summary>
    public void showArmament(UserData.Chara chara
                           , System.Action<Holder.ElemInfo, bool> onSelect
                           , System.Action<bool> onSubmit
                           , System.Action<bool> onCancel)
    {
        // data initialize
        var catTbl = Singleton<CatalogTableAccessor>.Instance;
        var wepTbl = Singleton<Weapon_BaseTableAccessor>.Instance;
        var equTbl = Singleton<Equipment_BaseTableAccessor>.Instance;
        var actId = chara.ActressId;
        var td = UserStatus.Instance.tutorialData;
        bool isTuto = td.CurMainProg.Next != null; // 進行中
        // Each category gets its own ElemList that receives a delegate, not a ready array. During
        // the tutorial, entries whose UniqueId is 0 are filtered out. Casting to object makes the
        // srcAS check a reference comparison, which marks the exact instance currently in use.
        var calcArma = new System.Func<CatalogTableAccessor.Category, ElemList>(cate => {
          return new ElemList(cate, ()=>{
            var data = CalcArmaList.calcArma(chara, cate);
            return data.list.Where(i=>{
              return !isTuto || i.Key.UniqueId != 0;
            }).Select(i=>{
              return Holder.ElemInfo.createForArma(i.Key, i.Value, (object)i.Key==data.srcAS, chara.Id);
            }).ToArray();
          });
        });
        elemInfos_ = new[]{ calcArma(CatalogTableAccessor.Category.WeaponL)
                          , calcArma(CatalogTableAccessor.Category.WeaponS)
                          , calcArma(CatalogTableAccessor.Category.EquipA)
                          , calcArma(CatalogTableAccessor.Category.EquipL)
                          };
        
        // These snapshots are what isChanged compares against and what cancel restores. They are
        // taken before any selection can change the character.
        UserData.Wep oldWepL = chara.WepLong;
        UserData.Wep oldWepS = chara.WepShort;
        UserData.Equip oldEquA = chara.ArmEquip;
        UserData.Equip oldEquL = chara.LegEquip;

        // In armament mode only the loadout cost view is targeted; both accessory views are
        // cleared.
        costView_.setTarget(chara);
        acsCostView_.setTarget(null);
        acsListView_.setTarget(null);

        var isEquipValidArma = new System.Func<bool>(() => {
            return   chara.WepLong!=null
                  && chara.WepShort!=null
                  && chara.ArmEquip!=null
                  && chara.LegEquip!=null
            ;
        });
        var isChanged = new System.Func<bool>(() => {
            return   chara.WepLong != oldWepL
                  || chara.WepShort != oldWepS
                  || chara.ArmEquip != oldEquA
                  || chara.LegEquip != oldEquL;
        });
        // Submitting needs all four slots filled and their summed cost within the character's
        // cost. For example, costs 3+2+4+1 = 10 pass against a limit of 10, but 11 does not.
        var isSubmitable = new System.Func<bool>(() => {
            if(!isEquipValidArma()) return false;
            int usedCost =  chara.WepLong.LvData.Cost
                          + chara.WepShort.LvData.Cost
                          + chara.ArmEquip.LvData.Cost
                          + chara.LegEquip.LvData.Cost;
            var cost = chara.LvData.Cost;
            return usedCost <= cost;
        });
        
        show(elemInfos_, new[]{ CatalogTableAccessor.Category.WeaponL
                              , CatalogTableAccessor.Category.WeaponS
                              , CatalogTableAccessor.Category.EquipA
                              , CatalogTableAccessor.Category.EquipL
                              },
            showTabOnly(armamentTab_),
            (holder, info) => {
                // Clicking an already selected entry changes nothing and reports selChg false.
                // Otherwise the whole holder is deselected first, because each category allows a
                // single choice.
                bool selChg = false;
                if (!info.isSelected) {
                    selChg = true;
                    foreach (var c in holder.ElemInfos)
                        c.isSelected = false;
                    info.isSelected = true;

                    var cat = catTbl.get(info.CatId).category;
                    // The tutorial path rebuilds all four slots, replaces the one matching the
                    // category, and writes them together through forceSetArma4Tuto. The normal
                    // path uses the individual setters.
                    if (isTuto) {
                        UserData.Wep wepL = chara.WepLong;
                        UserData.Wep wepS = chara.WepShort;
                        UserData.Equip equipA = chara.ArmEquip;
                        UserData.Equip equipL = chara.LegEquip;
                        switch (cat) {
                        case CatalogTableAccessor.Category.WeaponL:  wepL = info.wepData; break;
                        case CatalogTableAccessor.Category.WeaponS:  wepS = info.wepData; break;
                        case CatalogTableAccessor.Category.EquipA:   equipA = info.equipData; break;
                        case CatalogTableAccessor.Category.EquipL:   equipL = info.equipData; break;
                        // An unknown category returns without calling onSelect, although the
                        // selection flags have already been changed above.
                        default: Diagnostics.Error.warn(); return;
                        }
                        chara.forceSetArma4Tuto(wepL, wepS, equipA, equipL);
                    } else {
                        switch (cat) {
                        case CatalogTableAccessor.Category.WeaponL:  chara.setWepLong(info.wepData, true); break;
                        case CatalogTableAccessor.Category.WeaponS:  chara.setWepShort(info.wepData, true); break;
                        case CatalogTableAccessor.Category.EquipA:   chara.setArmEquip(info.equipData, true); break;
                        case CatalogTableAccessor.Category.EquipL:   chara.setLegEquip(info.equipData, true); break;
                        default: Diagnostics.Error.warn(); return;
                        }
                    }
                }
                onSelect(info, selChg);
            },
            ()=>{
                // Returning false here means the submit is not accepted by this call.
                if(!isSubmitable()) return false;

                // 重複チェック
                List<UserData.Chara> dupWepL, dupWepS, dupEquA, dupEquL;
                getDupArmaCharaList(chara, out dupWepL, out dupWepS, out dupEquA, out dupEquL);
                // With no other character holding the same non-default items, the result is
                // reported directly.
                if(dupWepL.Count + dupWepS.Count + dupEquA.Count + dupEquL.Count == 0) {
                    onSubmit(isChanged());
                    return true;
                }
                // Runs only on the dialog's OK. It unequips the shared items from the other
                // characters, then calls hide itself, because this submit path has already
                // returned false.
                var submit = new System.Action(()=>{
                    foreach(var t in dupWepL) t.setWepLong(null, true);
                    foreach(var t in dupWepS) t.setWepShort(null, true);
                    foreach(var t in dupEquA) t.setArmEquip(null, true);
                    foreach(var t in dupEquL) t.setLegEquip(null, true);
                    hide();
                    onSubmit(isChanged());
                });
                Sub.UI.SimpleWindow.SimpleDialog.createOkCancel(
                    Pages.FramePageController.WindowRoot, null, 
                    Configs.getMessageStr("SYSTEM_MSG_BCH_DUP_ARMA"), 
                    a=>{
                        submit(); return true;
                    },
                    a=>{
                        return true;
                    }, 
                    a=>{
                        return true;
                    },
                    -1
                );
                // The dialog is asynchronous, so this call always declines the submit; cancelling
                // the dialog simply leaves the holder open.
                return false;
            },
            ()=>{ // OnCancel
                bool chg = isChanged();
                // The four original items are restored only if something changed; onCancel still
                // receives whether a change happened.
                if(chg) chara.setArma(oldWepL, oldWepS, oldEquA, oldEquL);
                onCancel(chg);
            },
            isSubmitable,
            ()=>{ return isEquipValidArma() && oldWepL!=null && oldWepS!=null && oldEquA!=null && oldEquL!=null; }
            );
    }

    /// <summary>
    /// コスチューム変更モード
    /// </summary>
    public void showCostume(UserData.Chara chara
                          , System.Action<Holder.ElemInfo, bool> onSelect
                          , System.Action<bool> onSubmit
                          , System.Action<bool> onCancel)
    {
        // data initialize
        var catTbl = Singleton<CatalogTableAccessor>.Instance;
        var cosTbl = Singleton<Costume_BaseTableAccessor>.Instance;
        var acsTbl = Singleton<Accessory_BaseTableAccessor>.Instance;
        var actId = chara.ActressId;
        // A costume is marked selected when it is the worn one. An accessory is marked selected
        // when its id appears anywhere in AcsSlots.
        var calcCos = new System.Func<uint, Holder.ElemInfo>(i=>{
            return Holder.ElemInfo.createForCostume(i, chara.CostumeId==i);
        });
        var calcAcs = new System.Func<uint, Holder.ElemInfo>(i=>{
            return Holder.ElemInfo.createForCostume(i, chara.AcsSlots.Count(j=>j==i) != 0);
        });
        // Only owned costumes and accessories whose table actress id matches the character are
        // listed.
        var costumeInfos = UserStatus.Instance.costumeList.Where(i=>cosTbl.getActressId(i) == actId)
                                                          .Select(calcCos)
                                                          .ToArray();
        var accessoryInfos = UserStatus.Instance.accessoryList.Where(i=>acsTbl.getActressId(i) == actId)
                                                              .Select(calcAcs)
                                                              .ToArray();
        var elemInfosList = new[]{costumeInfos, accessoryInfos};
        elemInfos_ = new[]{ new ElemList(CatalogTableAccessor.Category.Costume, elemInfosList[0])
                          , new ElemList(CatalogTableAccessor.Category.Accessory, elemInfosList[1])
                          };
        
        uint oldCos = chara.CostumeId;
        uint[] oldAcs = chara.AcsSlots.ToArray();
        // First throws if no listed costume matches chara.CostumeId. The worn costume must
        // therefore be owned and belong to the same actress.
        Holder.ElemInfo selCos = elemInfosList[0].First(i=>i.isSelected);

        // Re-derives every accessory entry's isSelected flag from AcsSlots. This is needed because
        // a single pick can remove several other accessories through region overlap or the cost
        // limit.
        var syncAcsIS = new System.Action(()=>{ // acsInfoList's isSelected
            var nowAcs = chara.AcsSlots;
            foreach(var i in elemInfosList[1]) {
                bool b = false;
                foreach(uint u in nowAcs) {
                    if(i.id != u) continue;
                    b = true; break;
                }
                i.isSelected = b;
            }
        });

        var onSelectBody = new System.Func<Holder.ElemInfo, bool>(info=>{
            var cat = catTbl.get(info.CatId).category;
            if(cat == CatalogTableAccessor.Category.Costume) {
                // Re-picking the worn costume returns false, which is passed to onSelect as "no
                // change".
                if(info.isSelected) return false;
                info.isSelected = true;
                selCos.isSelected = false;     // selCosで飛ばして来る値が違うが。。
                selCos = info;

                chara.setCostume(info.id);
            } else if(cat == CatalogTableAccessor.Category.Accessory) {
                var nowAcs = chara.AcsSlots;
                // Clicking an equipped accessory toggles it off.
                if(info.isSelected) {
                    chara.removeAccessory(info.id);
                    syncAcsIS();
                    return true;
                }

                uint newMask = acsTbl.getRegionMask(info.id);
                // The index advances only when nothing was removed, so after a removal the same
                // position is checked again. For example, a new mask 0b0001 overlaps an equipped
                // mask 0b0011 (AND = 1), so that accessory is taken off.
                for(int i = 0; i < nowAcs.Count; ) {   // 部位が被っている装飾品を外しておく
                    var mask = acsTbl.getRegionMask(nowAcs[i]);
                    if((mask & newMask) != 0) chara.removeAccessory(nowAcs[i]);
                    else i++;
                }

                // Slot value 0 is treated as empty and adds no cost. The loop then drops
                // accessories from slot 0 until the total fits. For example, with a limit of 10, a
                // new cost of 4 and slots costing 3 and 5, the total of 12 becomes 9 after
                // dropping the first slot.
                uint cost = acsTbl.getCost(info.id);
                foreach(var i in nowAcs) if(0 != i) cost += acsTbl.getCost(i);   // 着けられる個数は3なのでローカル変数を範囲外参照しない
                while(Singleton<DefinesTableAccessor>.Instance.accessoryCostLimit < cost) {
                    cost -= acsTbl.getCost(nowAcs[0]);
                    chara.removeAccessory(nowAcs[0]);
                }

                chara.addAccessory(info.id);
                syncAcsIS();
            } else { Diagnostics.Error.warn(); return false; }
            return true;
        });

        // Compares old and current accessories as sets in both directions, so order does not
        // matter. For example, old [5,7] and now [7,5] count as unchanged. A costume difference
        // alone is enough to count as changed.
        var isChanged = new System.Func<bool>(() => {
            if(chara.CostumeId != oldCos) return true;
            var nowAcs = chara.AcsSlots;
            for(int i=0; i < oldAcs.Length; i++) {
                bool b = false;
                for(int j=0; j < nowAcs.Count && !b; j++)
                    if(nowAcs[j] == oldAcs[i]) b = true;
                if(!b) return true;
            }
            for(int i = 0; i < nowAcs.Count; i++) {
                bool b = false;
                for(int j = 0; j < oldAcs.Length && !b; j++)
                    if(oldAcs[j] == nowAcs[i]) b = true;
                if(!b) return true;
            }
            return false;
        });

        costView_.setTarget(null);
        acsCostView_.setTarget(null);
        acsListView_.setTarget(null);
        var td = UserStatus.Instance.tutorialData;
        show(elemInfos_, new[]{ CatalogTableAccessor.Category.Costume
                              , CatalogTableAccessor.Category.Accessory
                              },
            showTabOnly(costumeTab_),
            (holder, info) => {
                bool b = onSelectBody(info);
                onSelect(info, b);
            },
            ()=>{
                onSubmit(isChanged());
                return true;
            },
            ()=>{
                bool chg = isChanged();
                // On cancel with changes, the original costume is set back and each saved
                // accessory id is added again.
                if(chg) { chara.setCostume(oldCos); chara.removeAccessory(0); foreach(uint u in oldAcs) chara.addAccessory(u); }
                onCancel(chg);
            }, 
            ()=>{
                // Outside the tutorial (no next main step) submit is always allowed. During it,
                // the worn costume must equal the CRC32 of that fixed key, computed with seed
                // uint.MaxValue.
                return td.CurMainProg.Next==null || chara.CostumeId==PMath.CRC32.compute("chr1_005_01_001", uint.MaxValue);
            },
            // isEnableList
            ()=>{ return td.CurMainProg.Next==null; }
            // リストのクリックすら出来ない
            );

        // Accessory cost and list views are bound to the character only while the destination
        // tab's category is Accessory; otherwise they are cleared. The handler is added with +=.
        costumeTab_.onChanged += (int src, int dst)=>{
            var cat = elemInfos_[dst].category;
            bool acs = cat == CatalogTableAccessor.Category.Accessory;
            acsCostView_.setTarget(!acs ? null : chara);
            acsListView_.setTarget(!acs ? null : chara);
        };
        
        // Assigned with =, so it replaces any earlier handler. It reports onSelect with a null
        // info, so the caller must accept null, and then resyncs the accessory flags.
        acsListView_.onChanged = ()=>{
            onSelect(null, true);
            syncAcsIS();
        };
    }

    /// <summary>
    /// プレゼントを送る画面
    /// </summary>
    public void showPresent(uint cbaseId, System.Action<uint, int> onSubmit, System.Action onCancel)
    {
      { // data initialize
        var cTbl = Singleton<CatalogTableAccessor>.Instance;
        // Regular items contribute their (id, amount) pairs. Each experience item group
        // contributes its first entry's cid and the group's size. Only Present and ExpPresent
        // catalog categories are kept.
        elemInfos_ = new ElemList[]{ new ElemList(CatalogTableAccessor.Category.Present
                                                 , UserStatus.Instance.itemList.Select(i=>new KeyValuePair<uint, long>(i.id, i.amount))
                                                                              .Concat(UserStatus.Instance.expItemList.Select(i=>new KeyValuePair<uint, long>(i.First().cid,(long)i.Count())))
                                                                              .Where(i=>cTbl.get(i.Key).category==CatalogTableAccessor.Category.Present ||cTbl.get(i.Key).category==CatalogTableAccessor.Category.ExpPresent)
                                                                              .Select(i=>Holder.ElemInfo.createForPresent(i.Key, i.Value))
                                                                              .ToArray())};
      }
        Holder.ElemInfo lastSel = null;

        costView_.setTarget(null);
        acsCostView_.setTarget(null);
        acsListView_.setTarget(null);
        var td = UserStatus.Instance.tutorialData;
        // Becomes true on the first pick and never goes back to false, so submit stays enabled
        // from then on.
        bool isSubmitable = false;
        
        show(elemInfos_, new[]{ CatalogTableAccessor.Category.Present },
            showTabOnly(null),
            (holder, info) => {
                // Single selection: the previous pick is cleared before the new one is marked.
                if(lastSel != null) lastSel.isSelected = false;
                lastSel = info;
                info.isSelected = true;
                isSubmitable = true;
            },
            ()=>{
                // 送付数量設定画面
                var submit = new System.Action<int>((amount)=>{
                    onSubmit(lastSel.id, amount);
                    hide();
                });
                // Opens the amount window for the selected item, with its owned amount as the
                // upper bound context. onSubmit and hide run only when that window calls back,
                // which is why this returns false.
                Pages.Frame.Hanger.BulkPresentWin.Body.create(lastSel.id, lastSel.amount, cbaseId, submit);
                return false;
            },
            onCancel,
            // isSubmitable
            ()=>{ return isSubmitable; },
            // isEnableList
            ()=>{ return td.CurMainProg.Next == null; }
            );
    }

    /// <summary>
    /// キャラステ用の特殊技変更画面
    /// </summary>
    public void showSpSkill(uint charaId
                          , System.Action<Holder.ElemInfo, bool> onSelect
                          , System.Action<bool> onSubmit
                          , System.Action<bool> onCancel)
    {
        // data initialize
        var catTbl = Singleton<CatalogTableAccessor>.Instance;
        var chrTbl = Singleton<Chara_BaseTableAccessor>.Instance;
        var b = UserStatus.Instance;
        UserData.Chara tgtChara = b.characterList[charaId];
        uint srcSpSklId = tgtChara.SpSklId;
        uint srcActId = tgtChara.ActressId;
        var srcRar = catTbl.get(tgtChara.Id).rarity;
        // Collects every owned character sharing the target's actress. They are sorted by catalog
        // sortPriority in descending order, since the comparer subtracts x from y. For example,
        // priorities 30 and 10 order the 30 first.
        var charas = b.characterList.Where(i=>i.Value.ActressId==srcActId).ToList();
        charas.Sort((x,y)=>(int)(catTbl.get(y.Key).sortPriority-catTbl.get(x.Key).sortPriority));
        // Distinct keeps the first occurrence, so skills from higher-priority characters come
        // first. Each id appears only once, even if several characters share it.
        var spEffInfos = charas.SelectMany(i=>chrTbl.getSpSkillIds(i.Key))
                               .Distinct()
                               .Select(i=>Holder.ElemInfo.createForSkill(i, charaId, i==srcSpSklId))
                               .ToArray();
        elemInfos_ = new[]{ new ElemList(CatalogTableAccessor.Category.SpSkill, spEffInfos) };
        // First throws unless the target's current skill is among the collected ids.
        Holder.ElemInfo lastSel = spEffInfos.First(i=>i.isSelected);

        costView_.setTarget(null);
        acsCostView_.setTarget(null);
        acsListView_.setTarget(null);
        show(elemInfos_, new[]{ CatalogTableAccessor.Category.SpSkill }, showTabOnly(null),
            (holder, info) => {
                // Re-clicking the current skill only reports onSelect with false; the character is
                // not touched.
                if (info.isSelected) {
                    onSelect(info, false);
                    return ;
                }

                if(lastSel != null) lastSel.isSelected = false;
                lastSel = info;
                info.isSelected = true;
                // The skill is applied to the character immediately, so the screen reflects it
                // before submit.
                tgtChara.setSpSkill(info.id);
                onSelect(info, true);
            },
            ()=>{ // OnSubmit
                onSubmit(!(lastSel.id==srcSpSklId));
                return true;         // レイアウト確定
            },
            ()=>{ // OnCancel
                // The original skill is written back unconditionally; chg only tells the caller
                // whether a different one had been picked.
                bool chg = !(lastSel.id==srcSpSklId);
                tgtChara.setSpSkill(srcSpSklId);
                onCancel(chg);
            }, 
            ()=>{ return true; },    // isSubmitable
            ()=>{ return true; }    // リスト操作 : 制限結構ゆるめなのでおｋ
            );
    }

    /// <summary>
    /// 異動先キャラ選択画面
    /// </summary>
    public void showCharacter(uint charaId
                            , System.Action<UserData.Chara> onSubmit
                            , System.Action onCancel)
    {
        // Every owned character is listed, and the one with charaId is marked as the starting
        // selection.
        var charaInfos = UserStatus.Instance.characterList.Select(i=>Holder.ElemInfo.createForChara(i.Value, i.Key==charaId))
                                                          .ToArray();
        elemInfos_ = new[]{ new ElemList(CatalogTableAccessor.Category.Character, charaInfos) };
        Holder.ElemInfo lastSel = charaInfos.First(i=>i.isSelected);

        costView_.setTarget(null);
        acsCostView_.setTarget(null);
        acsListView_.setTarget(null);
        bool isSubmitable = false;
        show(elemInfos_, new[]{ CatalogTableAccessor.Category.Character }, showTabOnly(null),
            (holder, info) => {
                if(lastSel != null) lastSel.isSelected = false;
                lastSel = info;
                info.isSelected = true;
                // Submit is allowed only while a character other than the starting one is
                // selected. Re-picking the original turns it off again.
                isSubmitable = lastSel.charaData.Id != charaId;
            },
            ()=>{ // OnSubmit
                onSubmit(lastSel.charaData);
                return true;         // レイアウト確定
            },
            onCancel,
            ()=>{ return isSubmitable; },    // isSubmitable
            ()=>{ return true; }    // リスト操作 : 制限結構ゆるめなのでおｋ
            );
    }

    //****************************
    // override
    //****************************
    public override void setup(TexClusterForImage.ManagerRoot texMngr)
    {
        // Each sub-view is set up after the base; only the accessory list view needs the texture
        // manager.
        base.setup(texMngr);
        costView_.setup();
        acsCostView_.setup();
        acsListView_.setup(texMngr);
    }
    public override void update()
    {
        base.update();
        // Among the sub-views, only the loadout cost view is updated each frame.
        costView_.update();
    }

    //****************************
    // private function
    //****************************

    // 指定したタブのみ表示
    Common.UI.TabButton.Root showTabOnly(Common.UI.TabButton.Root tab)
    {
        // Activates the tab matching the argument and hides the other. Passing null hides both,
        // and the same value is returned for show.
        armamentTab_.gameObject.SetActive(armamentTab_ == tab);
        costumeTab_.gameObject.SetActive(costumeTab_ == tab);
        return tab;
    }

    // 重複しているキャラリストを生成
    void getDupArmaCharaList(
        UserData.Chara tgt,
        out List<UserData.Chara> dupWepL, out List<UserData.Chara> dupWepS,
        out List<UserData.Chara> dupEquA, out List<UserData.Chara> dupEquL)
    {
      // Precondition: all four of the target's slots are non-null, since their Id is read.
      // showArmament calls this only after isSubmitable has confirmed that.
      var wepTbl = Singleton<Weapon_BaseTableAccessor>.Instance;
      var equTbl = Singleton<Equipment_BaseTableAccessor>.Instance;        
                
      dupWepL = new List<UserData.Chara>();
      dupWepS = new List<UserData.Chara>();
      dupEquA = new List<UserData.Chara>();
      dupEquL = new List<UserData.Chara>();
      
      UserData.Wep wepL = tgt.WepLong;
      UserData.Wep wepS = tgt.WepShort;
      UserData.Equip equA = tgt.ArmEquip;
      UserData.Equip equL = tgt.LegEquip;
      // Default items are treated as empty, so they are never reported as shared.
      if(wepTbl.getIsDefault(wepL.Id)) wepL = null;
      if(wepTbl.getIsDefault(wepS.Id)) wepS = null;
      if(equTbl.getIsDefault(equA.Id)) equA = null;
      if(equTbl.getIsDefault(equL.Id)) equL = null;

      foreach(var v in UserStatus.Instance.characterList) {
        var c = v.Value;
        // Only other characters are checked, and each is skipped when its own item in the slot is
        // a default one.
        if(c == tgt) continue;
        // A character is listed when its item in the same slot compares equal with == to the
        // target's item. For example, if the target's long weapon X is also equipped on another
        // character, that character goes into dupWepL.
        if(wepL!=null
            && !wepTbl.getIsDefault(c.WepLong.Id)
                && c.WepLong == wepL)
          dupWepL.Add(c);

        if(wepS!=null
            && !wepTbl.getIsDefault(c.WepShort.Id)
            && c.WepShort == wepS)
          dupWepS.Add(c);

        if(equA!=null
            && !equTbl.getIsDefault(c.ArmEquip.Id)
            && c.ArmEquip == equA)
          dupEquA.Add(c);

        if(equL!=null
            && !equTbl.getIsDefault(c.LegEquip.Id)
            && c.LegEquip == equL)
          dupEquL.Add(c);

      }
    }

}

} // Common.UI.BtmCatHolder
