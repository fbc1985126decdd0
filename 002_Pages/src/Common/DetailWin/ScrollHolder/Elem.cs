/*
 * Serves as one row of the detail scroll list and swaps in a content component chosen by the row
 * info's type. firstInitialize stores the texture cluster manager. Each later reset destroys the
 * previous component, instantiates the prefab mapped to the info's type and hands it the manager
 * and this row. It then places the component at the row's origin, fills it from the info and
 * resizes the row to the component's size. Freeing or destroying the row destroys the component,
 * and hold events reach it after the base class handles them.
 */
using UnityEngine;
using Sub.UI.FastScrollHolder;
using InputSystem;
using Sub.UI.PlaceableScrollHolder;
using Common.PageLayout.BaseHolders;

namespace Common.DetailWin.ScrollHolder
{
    [AddComponentMenu("Common/DetailWin/ScrollHolder/Elem")]
    public class Elem : Elem<ElemInfo>
    {
       /// <summary>
       /// Prefabs set in the inspector, one for each type in reset's map; only the instance made
       /// from one of them is kept, in component_.
       /// </summary>
       [SerializeField] private SkillBody skillBody_;
       [SerializeField] private Label spLabel_;
       [SerializeField] private Label longWeaponMiniSkillHeader_;
       [SerializeField] private Label shortWeaponMiniSkillHeader_;
       [SerializeField] private Label armEquipMiniSkillHeader_;
       [SerializeField] private Label legEquipMiniSkillHeader_;
       [SerializeField] private Label passiveLabel_;
       [SerializeField] private PassiveSkill passiveSkill_;
       [SerializeField] private LockPassiveSkill lockPassiveSkill_;
       [SerializeField] private Label customLabel_;
       [SerializeField] private CustomInfo customInfo_;
       [SerializeField] private CustomInfoMini customInfoMini_;
       [SerializeField] private WeaponSpec weaponSpec_;
       [SerializeField] private EquipSpec equipSpec_;
       [SerializeField] private Label activeLabel_;
       [SerializeField] private ActiveSkill activeSkill_;
       [SerializeField] private Flavour flavour_;
       [SerializeField] private CharaSpec charaSpec_;
       [SerializeField] private Label skillTopFrame_;
       [SerializeField] private Blank blank_;
       [SerializeField] private Label evoTreeLabel_;
       [SerializeField] private EvoTree evoTree_;
    
       /// <summary>
       /// Kept from firstInitialize and passed to every component that reset creates, so it is
       /// still null if reset runs first.
       /// </summary>
       private TexClusterForImage.ManagerRoot texClusterManager_;
       /// <summary>
       /// The row's single live content instance; it is null before the first reset and after
       /// freeing or destroying.
       /// </summary>
       private DetailCompenent component_;

       public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
       {
          // The content is rebuilt and the row resized before the base reset runs with the same
          // info.
          reset(elemInfo);
          base.reset(parent, elemInfo);
       }
    
       public override void firstInitialize(SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
       {
          texClusterManager_ = texClusterManager;
       }

       private void reset(ElemInfo elemInfo)
       {
            // The map is rebuilt on every call; Default, or any type without an entry, makes the
            // lookup below throw KeyNotFoundException.
            var prefabs = new System.Collections.Generic.Dictionary<ElemInfo.Type, DetailCompenent>()
            {
                { ElemInfo.Type.SkillBody, skillBody_},
                { ElemInfo.Type.SPLabel, spLabel_},
                { ElemInfo.Type.LongWeaponMiniSkillHeader, longWeaponMiniSkillHeader_},
                { ElemInfo.Type.ShortWeaponMiniSkillHeader, shortWeaponMiniSkillHeader_},
                { ElemInfo.Type.ArmEquipMiniSkillHeader, armEquipMiniSkillHeader_},
                { ElemInfo.Type.LegEquipMiniSkillHeader, legEquipMiniSkillHeader_},
                { ElemInfo.Type.PassiveLabel, passiveLabel_},
                { ElemInfo.Type.PassiveSkill, passiveSkill_},
                { ElemInfo.Type.LockPassiveSkill, lockPassiveSkill_},
                { ElemInfo.Type.CustomLabel, customLabel_},
                { ElemInfo.Type.CustomInfo, customInfo_},
                { ElemInfo.Type.CustomInfoMini, customInfoMini_},
                { ElemInfo.Type.WeaponSpec, weaponSpec_},
                { ElemInfo.Type.EquipSpec, equipSpec_},
                { ElemInfo.Type.ActiveLabel, activeLabel_},
                { ElemInfo.Type.ActiveSkill, activeSkill_},
                { ElemInfo.Type.Flavour, flavour_},
                { ElemInfo.Type.CharaSpec, charaSpec_},
                { ElemInfo.Type.SkillTopFrame, skillTopFrame_},
                { ElemInfo.Type.Blank, blank_},
                { ElemInfo.Type.EvoTreeLabel, evoTreeLabel_},
                { ElemInfo.Type.EvoTree, evoTree_  },
            };

            // The old component is destroyed first, so a reused row holds one content child at a
            // time.
            if (component_ != null)
            {
                 Destroy(component_.gameObject);
                 component_ = null;
            }
        
            component_ = Instantiate(prefabs[elemInfo.type]);
            component_.setup(texClusterManager_, this);

            // Passing false keeps the local values, which are then reset so the content sits at
            // the row's origin at unit scale.
            component_.rectTransform.SetParent(rectTransform, false);
            component_.rectTransform.localScale = Vector3.one;
            component_.rectTransform.localPosition = Vector3.zero;
            component_.rectTransform.anchoredPosition = Vector3.zero;

            // setup runs before reset, so the component already has the manager and its owning row
            // when it reads the info.
            component_.reset(elemInfo);
            
            // The row takes the size the filled component reports, so the list lays out each row
            // by its content.
            this.rectTransform.sizeDelta = component_.elemSize();
       }

       private void OnDestroy()
       {
            if (component_ != null)
            {
                 Destroy(component_.gameObject);
                 component_ = null;
            }
            // The manager reference is dropped along with the content.
            texClusterManager_ = null;
       }

       /// <summary>
       /// When the list frees this row its content is destroyed; the next reset instantiates a
       /// fresh one.
       /// </summary>
       protected override void onFreed()
       {
          base.onFreed();
          if (component_ != null)
          {
             Destroy(component_.gameObject);
             component_ = null;
          }
       }

       protected override void onHoldingBegin()
       {
          // Each hold callback lets the base class act first and forwards to the content only when
          // one exists.
          base.onHoldingBegin();
          if (component_ == null)
             return;

          component_.onHoldingBegin();
       }

       protected override void onHolding(FingerInput.DraggedParam param)
       {
          base.onHolding(param);
          if (component_ == null)
             return;

          component_.onHolding(param);
       }

       protected override void onHoldingEnd()
       {
          base.onHoldingEnd();
          if (component_ == null)
             return;

          component_.onHoldingEnd();
       }
    }
}
