/*
 * Supplies the viewer's clip override maps, taking each state list from a fixed key and leaving
 * the hash and extra parameter unread. The battle, optimize and custom-home maps are built by
 * AnimationRuleEditor from the first three part ids. The home names are assembled here from the
 * personality id and the bone field of the body part id.
 */
using Common.Avatar;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sandbox.AliceViewer
{
  public sealed class AnimationSelectorViewer : AnimationSelector
  {
    protected override Dictionary<string, string> getBattleAnimClipPairs(uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, string spAttackId, AnimationRule.Param exParam = null)
    {
      const string BATTLE_ANIM_KEY = "battle_viewer";
      var animStates = getStateIds(BATTLE_ANIM_KEY);

      // parts must hold at least three entries, because indexes 0 to 2 fill the three part-id
      // arguments.
      return AnimationRuleEditor.getBattleMode(animStates, parts[0].Id, parts[1].Id, parts[2].Id,
        shortWeaponId, longWeaponId, spAttackId);

    }

    protected override Dictionary<string, string> getOptimaizeAnimClipPairs(string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, AnimationRule.Param exParam = null)
    {
      const string ORGANIZATION_ANIM_KEY = "organization_viewer";

      var animStates = getStateIds(ORGANIZATION_ANIM_KEY);

      return AnimationRuleEditor.getOptimaizeMode(animStates, parts[0].Id, parts[1].Id, parts[2].Id,
        shortWeaponId, longWeaponId);
    }

    protected override Dictionary<string, string> getHomeAnimClipPairs(string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, AnimationRule.Param exParam = null)
    {
      const string HOME_ANIM_KEY = "home";
      const string HOME_MOVE_ANIM_KEY = "home_move_viewer";

      var res = new Dictionary<string, string>();
      var chrBasePartId = parts[0].Id;
      // The fourth '_' field of the body part id is the bone type; for example, x_012_y_001 gives
      // 001.
      var tmp = chrBasePartId.Split('_');
      var boneType = tmp[3];

      // home
      var homeAnimStates = getStateIds(HOME_ANIM_KEY);
      Array.ForEach(homeAnimStates, (stateName) =>
      {

        var personalityId = ModelSettingManager.Instance.Anim.personalId;

        string[] animNames = null;
        // Replace swaps every n, not only the first, so n01 yields anim_n01 and anim_o01. A state
        // starting with neither n nor p leaves animNames null, and the loop below throws.
        if (stateName.StartsWith("n"))
        {
          animNames = new[]{
            String.Format("anim_{0}", stateName),
            String.Format("anim_{0}", stateName.Replace('n', 'o'))
          };
        }
        else if (stateName.StartsWith("p"))
        {
          animNames = new[]{
            String.Format("anim_{0}", stateName),
            String.Format("anim_{0}", stateName.Replace('p', 'q'))
          };
        }

        foreach (var overrideStateName in animNames)
        {
          var ss = overrideStateName.Split('_');
          // ss[1] is the state part of anim_n01, so the generic key is anim_n01_hom; with
          // personality id 3 and bone 001, the override is anim_n01_3_hom_001.
          var orgClipName = "anim_" + ss[1] + "_hom";
          var overrideClipName = String.Format(overrideStateName + "_{0}_hom_{1}", personalityId, boneType);
          // Add throws if two home names produce the same key.
          res.Add(orgClipName, overrideClipName);
        }
      });

      // home move
      var homeMoveAnimStates = getStateIds(HOME_MOVE_ANIM_KEY);
      foreach (var homeMoveState in homeMoveAnimStates)
      {
        // Move clips use fixed 001 fields instead of the personality or bone: state m maps
        // anim_m_hom to anim_m_001_hom_001.
        res.Add(String.Format("anim_{0}_hom", homeMoveState), String.Format("anim_{0}_001_hom_001", homeMoveState));
      }

      return res;
    }

    protected override Dictionary<string, string> getCustomHomeAnimClipPairs(string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, string spAttackId, AnimationRule.Param exParam = null)
    {
      const string CUSTOM_HOME_ANIM_KEY = "custom_home";
      var animStates = getStateIds(CUSTOM_HOME_ANIM_KEY);
      animStates = addCustomHomeLoopViewer(animStates);
      var personalId = ModelSettingManager.Instance.Anim.personalId;

      return AnimationRuleEditor.getCustomHomeMode(animStates, parts[0].Id, parts[1].Id, parts[2].Id,
        shortWeaponId, longWeaponId, spAttackId, personalId);
    }


    /// <summary>
    /// Keeps each id in order and, when its parsed type has a map entry, appends the mapped type
    /// with the same age right after it. For example, if an id parses to type aa and age 01, ab01
    /// follows it. Distinct then drops repeats and keeps first occurrences, so no id is passed on
    /// twice.
    /// </summary>
    private static string[] addCustomHomeLoopViewer(IEnumerable<string> stateIds)
    {
      var dst = new List<string>();
      foreach (var stateId in stateIds)
      {
        dst.Add(stateId);

        string type;
        string age;
        if (!AnimationRule.parseStateId(stateId, out type, out age))
        {
          // An id that does not parse is still kept, just without a companion.
          continue;
        }

        string viewerStateType;
        if (customHomeLoopViewerStateMap_g.TryGetValue(type, out viewerStateType))
        {
          dst.Add(viewerStateType + age);
        }
      }
      return dst.Distinct().ToArray();
    }

    private static readonly Dictionary<string, string> customHomeLoopViewerStateMap_g = new Dictionary<string, string>(){
      {"aa", "ab"},
      {"ac", "ad"},
      {"ae", "af"},
      {"ag", "ah"},
      {"ai", "aj"},
      {"ak", "al"},
      {"am", "an"},
    };
  }

}
