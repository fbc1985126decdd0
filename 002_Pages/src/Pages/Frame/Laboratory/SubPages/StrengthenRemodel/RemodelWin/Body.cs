/*
 * Builds the remodel window for one weapon or equipment item. create opens a SimpleWindow and
 * hands the new Body to setup. setup gathers every started recipe for the item's catalog id into
 * four parallel lists and passes the recipe ids to remodelInfo_. The recipe view then drives
 * showMaterial with a recipe index, or noSelect, to fill the material slots and enable or disable
 * the submit button. Submitting sends the remodel request and swaps the item in the user's weapon
 * or equipment list for the returned one. It then plays the effect, opens the result window and
 * reports the new item through onSubmit_.
 */
using System.Linq;
using UniRx;

namespace Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin {
  [UnityEngine.AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/RemodelWin/Body")]
  public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
    /// <summary>
    /// ウィンドウ
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.RectTransform window_;

    /// <summary>
    /// 進化情報
    /// </summary>
    [UnityEngine.SerializeField]
    RemodelInfo remodelInfo_;

    /// <summary>
    /// 素材
    /// </summary>
    [UnityEngine.SerializeField]
    Material[] materials_;

    /// <summary>
    /// 進化ボタン
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UIButtonEx submitButton_;

    /// <summary>
    /// ボタンが押せない理由
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UITextEx disableReason_;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UIButtonEx closeButton_;

    /// <summary>
    /// 進化エフェクトのPrefab
    /// </summary>
    [UnityEngine.SerializeField]
    Common.LvUpUpgWindow.Effect.Remodel effectRemodelPrefab_;

    /// <summary>
    /// 進化後に呼ばれるコールバック
    /// </summary>
    System.Action<UserData.Arma> onSubmit_;

    /// <summary>
    /// 素材IDリスト
    /// </summary>
    System.Collections.Generic.List<uint[]> materialUids_;

    /// <summary>
    /// 素材配列
    /// </summary>
    System.Collections.Generic.List<short[]> materialNums_;

    /// <summary>
    /// 装備
    /// </summary>
    UserData.Arma arma_;

    /// <summary>
    /// 進化レシピのIDリスト
    /// </summary>
    System.Collections.Generic.List<string> recipeId_;

    /// <summary>
    /// 素材が足りているリスト
    /// 全素材が足りていたらボタンが押せます
    /// </summary>
    System.Collections.Generic.List<bool> isEnoughMaterials_;

    /// <summary>
    /// レシピが見つかっている
    /// </summary>
    bool findRecipe_;

    //素材IDリスト
    public System.Collections.Generic.List<uint[]> MaterialUids {
      // Returns the same list instance that setup fills; its indices line up with recipeId_ and
      // materialNums_.
      get {
        return this.materialUids_;
      }
    }
    //素材配列
    public System.Collections.Generic.List<short[]> MaterialNums {
      get {
        return this.materialNums_;
      }
    }

    /// <summary>
    /// ウィンドウ生成
    /// </summary>
    /// <param name="parent">親</param>
    /// <param name="arma">強化対象</param>
    /// <param name="onSubmit">完了時に呼ばれるコールバック</param>
    public static void create(TexClusterForImage.ManagerRoot texManager, UnityEngine.RectTransform parent, UserData.Arma arma, System.Action<UserData.Arma> onSubmit) {
      // Falls back to FramePageController.WindowRoot when parent is null. The window is 612 by 854
      // and does not close on background or foreground taps.
      Sub.UI.SimpleWindow.SimpleWindow.create(
        null != parent ? parent : FramePageController.WindowRoot,
        "RemodelWindow",
        new UnityEngine.Vector2(612f, 854f),
        Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
        Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
        (Sub.UI.SimpleWindow.SimpleWindow a)=> {
          a.close(false);
        },
        /*closeOnBackground=*/false,
        /*closeOnForeground=*/false,
        (Sub.UI.SimpleWindow.SimpleWindow.BodyBase body)=> {
          // onSubmit_ is stored before setup runs, so the submit listener wired inside setup can
          // reach it.
          var self = (Body)body;
          self.onSubmit_ = onSubmit;
          self.setup(texManager, arma);
        });
    }

    /// <summary>
    /// 素材を表示
    /// </summary>
    /// <param name="n">表示レシピ</param>
    public void showMaterial(int n) {
      // i carries over into the second loop: with k materials, slots 0 to k-1 show them and the
      // remaining slots are hidden. If materialUids_[n] is null, the lifted comparison with null
      // is false, so no slot is shown.
      int i = 0;
      for(;i < materialUids_[n]?.Length;i++) {
        materials_[i].gameObject.SetActive(true);
        materials_[i].load(materialUids_[n][i]);
        materials_[i].setNum(materialNums_[n][i]);
        //所持数
        var amount = UserStatus.Instance.itemList.getAmount(materialUids_[n][i]);
        // The owned count is shown against the requirement; for example, owning 3 against a need
        // of 5 passes false and the slot text turns red.
        materials_[i].setValue(
          amount,
          amount >= materialNums_[n][i]);
        // The recipe's flag starts true in setup and each material can only clear it, so it stays
        // true only while every shown requirement is met.
        isEnoughMaterials_[n] &= amount >= materialNums_[n][i];
      }
      for(;i < materials_.Length;i++) {
        materials_[i].gameObject.SetActive(false);
      }

      // The reason text is hidden exactly when the button below is enabled: level at MaxLv, a
      // recipe found and enough materials.
      disableReason_.gameObject.SetActive(!(arma_.LvData.Lv >= arma_.LvData.MaxLv && findRecipe_ && isEnoughMaterials_[n]));
      // A level shortfall takes priority over materials when choosing the reason message.
      if(arma_.LvData.Lv < arma_.LvData.MaxLv) {
        disableReason_.text = Configs.getMessageStr("P_LAB_MSG_REMODEL_REASON_LV");
      }else if(!findRecipe_ || !isEnoughMaterials_[n]) {
        disableReason_.text = Configs.getMessageStr("P_LAB_MSG_REMODEL_REASON_MAT");
      }
      submitButton_.interactable = arma_.LvData.Lv >= arma_.LvData.MaxLv && findRecipe_ && isEnoughMaterials_[n];

      // Only the sign of diffPhase is used: positive picks the DOWN label, zero picks ARRANGE and
      // negative picks UP.
      var diff = remodelInfo_.diffPhase(n);
      if(diff > 0) {
        submitButton_.setLabel(Configs.getMessageStr("P_LAB_MSG_REMODELWIN_SUBMIT_DOWN"));
      }else if(diff == 0) {
        submitButton_.setLabel(Configs.getMessageStr("P_LAB_MSG_REMODELWIN_SUBMIT_ARRANGE"));
      }else{
        submitButton_.setLabel(Configs.getMessageStr("P_LAB_MSG_REMODELWIN_SUBMIT_UP"));
      }
    }

    /// <summary>
    /// 素材指定なし
    /// </summary>
    public void noSelect() {
      // Used when no recipe is chosen; the reason text is emptied but its object is left as it
      // was.
      foreach(var material in materials_) {
        material.gameObject.SetActive(false);
      }
      submitButton_.setLabel(string.Empty);
      submitButton_.interactable = false;
      disableReason_.text = string.Empty;
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="arma">強化対象</param>
    void setup(TexClusterForImage.ManagerRoot texManager, UserData.Arma arma) {
      // findRecipe_ stays false if setup returns early below.
      findRecipe_ = false;
      var manager = Singleton<CatalogTableAccessor>.InstanceOrNull;

      var id = arma.Id;
      // The catalog category decides which recipe table is read and, in the submit handler, which
      // character slot is searched.
      var cat = manager.get(id).category;

      arma_ = arma;
      // The four lists are refilled together, so index i in each one refers to the same recipe.
      materialUids_ = new System.Collections.Generic.List<uint[]>();
      materialNums_ = new System.Collections.Generic.List<short[]>();
      isEnoughMaterials_ = new System.Collections.Generic.List<bool>();
      recipeId_ = new System.Collections.Generic.List<string>();

      var opt_ = new uint[arma.MemocaSlotNum];
      uint[] keys_ = null;
      // These delegates bind to whichever recipe table matches the category, so the scan below
      // runs the same way for weapons and equipment.
      System.Func<uint,uint> getCatalogId_ = null;
      System.Func<uint,string> getStartAt_ = null;
      System.Func<uint,string> getId_ = null;
      System.Func<uint,ParameterTable.IArray<uint>> getMaterialIds_ = null;
      System.Func<uint,ParameterTable.IArray<float>> getMaterialAmounts_ = null;
      if(cat==CatalogTableAccessor.Category.WeaponL||cat==CatalogTableAccessor.Category.WeaponS){
        var recipeTable_=Singleton<Weapon_RecipeTableAccessor>.Instance;
        keys_= recipeTable_.HashKeys;
        getCatalogId_=recipeTable_.getCatalogId;
        getStartAt_=recipeTable_.getStartAt;
        getId_=recipeTable_.getId;
        getMaterialIds_=recipeTable_.getMaterialIds;
        getMaterialAmounts_=recipeTable_.getMaterialAmounts;       
      }else if(cat==CatalogTableAccessor.Category.EquipA||cat==CatalogTableAccessor.Category.EquipL){
        var recipeTable_=Singleton<Equipment_RecipeTableAccessor>.Instance;
        keys_= recipeTable_.HashKeys;
        getCatalogId_=recipeTable_.getCatalogId;
        getStartAt_=recipeTable_.getStartAt;
        getId_=recipeTable_.getId;
        getMaterialIds_=recipeTable_.getMaterialIds;
        getMaterialAmounts_=recipeTable_.getMaterialAmounts;      
      }else{
        Diagnostics.Error.stop("進化テーブルがウェポンでもドレスでもないのはおかしい");
        return;
      }
      // Keeps, in the table's key order, every recipe whose catalog id equals the item's id and
      // whose start time has been reached.
      foreach(var key in keys_){
        if(id==getCatalogId_(key)&&Common.TimeG.StartChecker.isStart(getStartAt_(key))){
          recipeId_.Add(getId_(key));
          materialUids_.Add(getMaterialIds_(key).ToArray());
          // Table amounts are floats cast to short, so 2.0 becomes 2.
          materialNums_.Add(getMaterialAmounts_(key).Select(x=>(short)x).ToArray());
          // Each recipe starts as satisfied; showMaterial clears the flag when a material falls
          // short.
          isEnoughMaterials_.Add(true);
        }
      }
      findRecipe_ = recipeId_.Count>0;
      if(!findRecipe_){
        Diagnostics.Error.stop("進化レシピが見つからないのはおかしい");
        return;
      }
      //素材
      foreach(var material in materials_) {
        // Slot icons and tap handlers are prepared before remodelInfo_ receives recipeId_. The
        // order of recipeId_ matches the indices used by SelectRecipe and showMaterial.
        material.setup(texManager);
      }
      //進化先の一覧
      remodelInfo_.setup(this, texManager, arma, recipeId_);
      // Copies the item's getMemoca value for each of its MemocaSlotNum slots.
      for(int i=0; i<opt_.Length; i++) {
        opt_[i] = arma.getMemoca(i);
      }
      submitButton_.onClick.AddListener(() => {
        // A negative SelectRecipe means no recipe is chosen, so the tap does nothing.
        if(0 <= this.remodelInfo_.SelectRecipe) {
          var recipeId = this.recipeId_[this.remodelInfo_.SelectRecipe];
          var data = arma;
          UserData.Chara equipChara = null;
          bool isWep;
          // cat is re-read from the item; the Subscribe callback below reads it again to pick the
          // slot to check.
          cat = manager.get(data.Id).category;
          if(cat==CatalogTableAccessor.Category.WeaponL) {
            // FirstOrDefault over the character dictionary yields a default pair when nobody has
            // the item equipped, leaving equipChara null.
            equipChara=UserStatus.Instance.characterList.FirstOrDefault(x=>x.Value.WepLong.UniqueId==data.UniqueId).Value;
            isWep=true;
          }else if(cat==CatalogTableAccessor.Category.WeaponS) {
            equipChara=UserStatus.Instance.characterList.FirstOrDefault(x=>x.Value.WepShort.UniqueId==data.UniqueId).Value;
            isWep=true;
          }else if(cat==CatalogTableAccessor.Category.EquipA) {
            equipChara=UserStatus.Instance.characterList.FirstOrDefault(x=>x.Value.ArmEquip.UniqueId==data.UniqueId).Value;
            isWep=false;
          }else if(cat==CatalogTableAccessor.Category.EquipL) {
            equipChara=UserStatus.Instance.characterList.FirstOrDefault(x=>x.Value.LegEquip.UniqueId==data.UniqueId).Value;
            isWep=false;
          }else{
            Diagnostics.Error.stop("ベースがおかしいです");
            return;
          }
          //進化実行
          var efc = (Common.LvUpUpgWindow.Effect.Remodel)null;
          // The connecting indicator stays up until the response arrives, where its handle is
          // disposed.
          var handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
          System.IDisposable apiHandle = null;
          // apiHandle is declared first so the Subscribe callback can dispose its own
          // subscription.
          apiHandle = WebApi.Caller
            .api_armament_remodel(
              new System.Collections.Generic.Dictionary<string, object>() {
                { "base_weapon_number", isWep?data.UniqueId:0 },
                { "base_equipment_number", isWep?0:data.UniqueId },
                { "recipe_id", recipeId }
              })
            .SelectMany<WebApi.Decoder.Api.Armament.Remodel,UserData.BaseWithLvData>(
              (res) => {
                handle.Dispose();
                UserData.Arma new_arma = null;
                if(isWep) {
                  // The old entry is removed by UniqueId and replaced by an item built from the
                  // response; the rest of the chain uses that new item.
                  UserStatus.Instance.weaponList.remove(data.UniqueId);
                  new_arma = new UserData.Wep(res.Result.After.Weapon);
                  UserStatus.Instance.weaponList.add((UserData.Wep)new_arma);
                }else{
                  UserStatus.Instance.equipmentList.remove(data.UniqueId);
                  new_arma = new UserData.Equip(res.Result.After.Equipment);
                  UserStatus.Instance.equipmentList.add((UserData.Equip)new_arma);
                }
                // Applies the inventory returned in the response to the user's params.
                UserStatus.Instance.updateUserParams(res.Result.Inventory);
                // The effect is parented to this window's rect. Its create observable becomes the
                // next stage, so Subscribe runs once the effect emits the new item.
                efc = UnityEngine.Object.Instantiate<Common.LvUpUpgWindow.Effect.Remodel>(
                  effectRemodelPrefab_,
                  this.rectTransform);
                // Rarity 3 or higher plays the rarer pickup sound.
                if(manager.get(new_arma.Id).rarity>=3) {
                  Sound.Player.playSE("p_get_equipment_rarity");
                }else{
                  Sound.Player.playSE("p_get_equipment");
                }
                return efc.create(texManager, new_arma, data);
              })
            .Subscribe((newArma) => {
              apiHandle.Dispose();
              apiHandle = null;
              UnityEngine.Object.Destroy(efc.gameObject);
              efc = null;
              // The remodel window closes before the result window is opened under this
              // rectTransform.
              close();
              // detached is true only when the equipping character's slot now has UniqueId 0; a
              // null slot compares as false.
              bool detached = false;
              if(null != equipChara) {
                if(cat==CatalogTableAccessor.Category.WeaponL) {            
                  detached=0==equipChara.WepLong?.UniqueId;
                }else if(cat==CatalogTableAccessor.Category.WeaponS) {
                  detached=0==equipChara.WepShort?.UniqueId;            
                }else if(cat==CatalogTableAccessor.Category.EquipA) {
                  detached=0==equipChara.ArmEquip?.UniqueId;            
                }else if(cat==CatalogTableAccessor.Category.EquipL) {
                  detached=0==equipChara.LegEquip?.UniqueId;
                }else{
                  Diagnostics.Error.stop("invalid category:"+cat);
                }
              }
              // The result window shows the original item's quality and the new item's passive
              // skills. The detached message key is passed only when detached is true.
              Common.LvUpUpgWindow.LvUpResultWin.create(
                texManager,
                newArma,
                0,
                1,
                data.LvData.Quality,
                newArma.LvData.PsvSkills,
                this.rectTransform,
                "P_LAB_MSG_REMODEL_DONE",
                (!detached? null : "P_LAB_MSG_REMODEL_DETACHED"),
                /*exchangeMode=*/false);
              // The caller is told about the new item last, after the result window has been
              // created.
              onSubmit_?.Invoke((UserData.Arma)newArma);
            });
        }
      });
      //閉じるボタンのアクションをあとづけ
      closeButton_.onClick.AddListener(()=>{
        // The close handler is added after the submit handler, inside setup.
        close();
      });
    }

    /// <summary>
    /// 後処理
    /// </summary>
    void OnDestroy() {
      // Drops the callback and list references when the window is destroyed.
      onSubmit_ = null;
      materialUids_ = null;
      materialNums_ = null;
      arma_ = null;
      recipeId_ = null;
      isEnoughMaterials_ = null;
    }
  }
}
