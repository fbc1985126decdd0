/*
 * Builds, for an avatar's parts and weapons, a map from generic animation clip names to the
 * part-specific clip names that override them. Each public mode method calls resetParam, stores
 * the values its mode needs from the attachment and parts tables, then calls processCore with its
 * own tag list. processCore looks up each state's category and picks which stored value fills the
 * override name. State passes between the setup and processCore through instance fields, so the
 * setup must run first.
 */
using Common.Avatar;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sandbox.AliceViewer
{
	class AnimationRuleEditorManager
	{
		/// <summary>
		/// Starts at 1, which resetParam restores, and fills the number slot of shortWeapon and
		/// customHomeShortWeapon override names.
		/// </summary>
		private int shortWepAnimType_ = 1;

		private int longWepAnimType_ = 1;

		private int spAtkAnimType_ = 1;

		private int chrNumber_;
		private int armNumber_;
		private int legNumber_;
		private string boneId_;

		/// <summary>
		/// Stays -1 until a mode reads it from the arm part; with D3, -1 is written as -001 in an
		/// interlockCombat name.
		/// </summary>
		private int interlockMeleeId_ = -1;

		private string bodyPartId_;
		private string armPartId_;
		private string legPartId_;
		private string shortWepId_;
		private string longWepId_;
		private string spAtkId_;

		/// <summary>
		/// A value above zero switches spAttack names to the extended format.
		/// </summary>
		private int spAtkAnimType2_;
		private int spComboId_;
		private int spComboId2_;

		/// <summary>
		/// Inserted as text, so the three-digit padding in the format does not apply to it.
		/// </summary>
		private string chrSettingNum_;

		private static readonly string originClipNameFormat_g
			= "anim_{0}_{1}";
		/// <summary>
		/// {1:D3} pads an int to three digits, but strings ignore the specifier, so boneId is
		/// inserted as is: ("s", 2, "chr", "001") gives anim_s_002_chr_001.
		/// </summary>
		private static readonly string baseOverrideClipNameFormat_g
			= "anim_{0}_{1:D3}_{2}_{3:D3}";
		/// <summary>
		/// ("s", 3, 1, "chr", "001") gives anim_s_003_01_chr_001.
		/// </summary>
		private static readonly string exOverrideClipNameFormat_g
			= "anim_{0}_{1:D3}_{2:D2}_{3}_{4:D3}";
		/// <summary>
		/// The battle and optimize modes use three tags, so each matched state adds three entries,
		/// one per tag; the home modes add one.
		/// </summary>
		private static readonly string[] battleTags_g = new[]
		{
			"chr",
			"arm",
			"leg",
		};
		private static readonly string[] optimazeTags_g = new[]
		{
			"chr",
			"arm",
			"leg",
		};

		private static readonly string[] homeTags_g = new string[]
		{
			"hom",
		};

		private static readonly string[] customHomeTags_g = new string[]
		{
			"cstm",
		};

		/// <summary>
		/// bodyPartId must split on '_' into at least four fields with an integer second field, and
		/// the arm and leg model names need an integer second field, or Parse or indexing throws.
		/// For example, a body id x_012_y_001 gives chrNumber_ 12 and boneId_ 001.
		/// </summary>
		public Dictionary<string, string> getBattleMode(string[] stateIds, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, string spAtkId)
		{
			resetParam();

			var aTbl = Singleton<AvatarattachmentTableAccessor>.Instance;

			this.bodyPartId_ = bodyPartId;
			this.armPartId_ = armPartId;
			this.legPartId_ = legPartId;
			this.shortWepId_ = shortWepId;
			this.shortWepAnimType_ = (int)aTbl.getAnimationType(shortWepId_);
			this.longWepId_ = longWepId;
			this.longWepAnimType_ = (int)aTbl.getAnimationType(longWepId_);
			this.spAtkId_ = spAtkId;
			this.spAtkAnimType_ = (int)aTbl.getAnimationType(spAtkId_);
			this.spAtkAnimType2_ = aTbl.getAnimationType2(spAtkId_);

			var tmp1 = bodyPartId.Split('_');
			chrNumber_ = Int32.Parse(tmp1[1]);
			boneId_ = tmp1[3];

			var aParTal = Singleton<AvatarpartsTableAccessor>.Instance;

			var tmp2 = aParTal.getModelName(armPartId).Split('_');
			armNumber_ = Int32.Parse(tmp2[1]);

			var tmp3 = aParTal.getModelName(legPartId).Split('_');
			legNumber_ = Int32.Parse(tmp3[1]);

			// The arm part's interlock id replaces the -1 default and feeds the interlockCombat
			// category.
			interlockMeleeId_ = (int)aParTal.getInterlockId(armPartId_);

			// spCombo names reuse the special attack's two types, the same values already stored
			// in spAtkAnimType_ and spAtkAnimType2_.
			this.spComboId_ = (int)aTbl.getAnimationType(spAtkId_);
			this.spComboId2_ = aTbl.getAnimationType2(spAtkId_);


			return processCore(stateIds, battleTags_g);
		}

		/// <summary>
		/// Same setup as battle but without a special attack, so spAtkAnimType_ keeps its reset
		/// value 1.
		/// </summary>
		public Dictionary<string, string> getOptimaizeMode(string[] stateIds, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId)
		{
			resetParam();

			var aTbl = Singleton<AvatarattachmentTableAccessor>.Instance;

			this.bodyPartId_ = bodyPartId;
			this.armPartId_ = armPartId;
			this.legPartId_ = legPartId;
			this.shortWepId_ = shortWepId;
			this.shortWepAnimType_ = (int)aTbl.getAnimationType(shortWepId);
			this.longWepId_ = longWepId;
			this.longWepAnimType_ = (int)aTbl.getAnimationType(longWepId_);

			var tmp1 = bodyPartId.Split('_');
			chrNumber_ = Int32.Parse(tmp1[1]);
			boneId_ = tmp1[3];

			var aParTal = Singleton<AvatarpartsTableAccessor>.Instance;

			var tmp2 = aParTal.getModelName(armPartId).Split('_');
			armNumber_ = Int32.Parse(tmp2[1]);

			var tmp3 = aParTal.getModelName(legPartId).Split('_');
			legNumber_ = Int32.Parse(tmp3[1]);

			interlockMeleeId_ = (int)aParTal.getInterlockId(armPartId_);

			return processCore(stateIds, optimazeTags_g);
		}


		/// <summary>
		/// Only the character number, bone id and setting number are set; the part numbers stay 0
		/// and the weapon types stay 1 for any category that uses them.
		/// </summary>
		public Dictionary<string, string> getHomeMode(string[] stateIds, string bodyPartId, string chrSettingNum)
		{
			resetParam();

			var tmp1 = bodyPartId.Split('_');

			chrNumber_ = Int32.Parse(tmp1[1]);
			boneId_ = tmp1[3];

			chrSettingNum_ = chrSettingNum;

			return processCore(stateIds, homeTags_g);
		}

		/// <summary>
		/// Sets the weapons, special attack and setting number but not the arm, leg or interlock
		/// values, which stay 0, 0 and -1.
		/// </summary>
		public Dictionary<string, string> getCustomHomeMode(string[] stateIds, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, string spAtkId, string chrSettingNum)
		{
			resetParam();
			var aTbl = Singleton<AvatarattachmentTableAccessor>.Instance;

			this.bodyPartId_ = bodyPartId;
			this.armPartId_ = armPartId;
			this.legPartId_ = legPartId;
			this.shortWepId_ = shortWepId;
			this.shortWepAnimType_ = (int)aTbl.getAnimationType(shortWepId_);
			this.longWepId_ = longWepId;
			this.longWepAnimType_ = (int)aTbl.getAnimationType(longWepId_);
			this.spAtkId_ = spAtkId;
			this.spAtkAnimType_ = (int)aTbl.getAnimationType(spAtkId_);
			this.spAtkAnimType2_ = aTbl.getAnimationType2(spAtkId_);

			var tmp1 = bodyPartId.Split('_');
			chrNumber_ = Int32.Parse(tmp1[1]);
			boneId_ = tmp1[3];
			this.chrSettingNum_ = chrSettingNum;

			return processCore(stateIds, customHomeTags_g);
		}

		private static string generateOriginalClipName(string stateId, string categoryTag)
		{
			return String.Format(originClipNameFormat_g, stateId, categoryTag);
		}

		private static string generateBaseOverrideCripName(string stateId, int val, string categoryTag
			, string boneId)
		{
			return String.Format(baseOverrideClipNameFormat_g, stateId, val, categoryTag, boneId);
		}

		private static string generateExOverrideCripName(string stateId, int val1, int val2, string categoryTag
			, string boneId)
		{
			return String.Format(exOverrideClipNameFormat_g, stateId, val1, val2, categoryTag, boneId);
		}

		/// <summary>
		/// In this string overload the D3 specifier is ignored, so val "5" stays 5 rather than
		/// becoming 005.
		/// </summary>
		private static string generateBaseOverrideCripName(string stateId, string val, string categoryTag
			, string boneId)
		{
			return string.Format(baseOverrideClipNameFormat_g, stateId, val, categoryTag, boneId);
		}

		private static void addClipNamePair(Dictionary<string, string> res, string[] tags,
			string orgStateId, string overrideStateId, int val, string boneId)
		{
			// The key is the generic name anim_{state}_{tag}; Add throws on an existing key, so a
			// state id repeated in the input aborts the call.
			foreach (var tag in tags)
			{
				res.Add(generateOriginalClipName(orgStateId, tag), generateBaseOverrideCripName(overrideStateId, val, tag, boneId));
			}
		}

		private static void addClipNamePair(Dictionary<string, string> res, string[] tags,
			string orgStateId, string overrideStateId, int val1, int val2, string boneId)
		{
			foreach (var tag in tags)
			{
				// If val2 is above zero, the extended name is used: types 3 and 1 give
				// anim_s_003_01_chr_001, while types 3 and 0 fall back to anim_s_003_chr_001.
				res.Add(generateOriginalClipName(orgStateId, tag), (val2 > 0) ? generateExOverrideCripName(overrideStateId, val1, val2, tag, boneId) :
					generateBaseOverrideCripName(overrideStateId, val1, tag, boneId));
			}
		}


		private static void addClipNamePair(Dictionary<string, string> res, string[] tags,
			string orgStateId, string overrideStateId, string val, string boneId)
		{
			foreach (var tag in tags)
			{
				res.Add(generateOriginalClipName(orgStateId, tag), generateBaseOverrideCripName(overrideStateId, val, tag, boneId));
			}
		}

		private static void addClipNamePair(Dictionary<string, string> res, string[] tags,
			string orgStateId, string uniqueId, string boneId)
		{
			foreach (var tag in tags)
			{
				// uniqueId becomes part of the format string, so any braces in it would be read as
				// placeholders; u_x with tag chr and bone 001 gives u_x_chr_001.
				res.Add(generateOriginalClipName(orgStateId, tag), String.Format(uniqueId + "_{0}_{1}", tag, boneId));
			}
		}

		/// <summary>
		/// Clears values from a previous call, so a mode that does not set, say, the arm number
		/// gets 0 rather than the last avatar's value.
		/// </summary>
		private void resetParam()
		{
			chrNumber_ = 0;
			armNumber_ = 0;
			legNumber_ = 0;
			boneId_ = null;
			bodyPartId_ = null;
			armPartId_ = null;
			legPartId_ = null;
			shortWepId_ = null;
			shortWepAnimType_ = 1;
			longWepId_ = null;
			longWepAnimType_ = 1;
			spAtkId_ = null;
			spAtkAnimType_ = 1;
			interlockMeleeId_ = -1;
			chrSettingNum_ = null;
		}

		private Dictionary<string, string> processCore(string[] stateIds, string[] tags)
		{
			var resDic = new Dictionary<string, string>();
      var aTbl = Singleton<Alice_State_ListTableAccessor>.Instance;

			// Ids found in the state table are dispatched by category; a null or unlisted category
			// adds nothing.
			foreach (var e in stateIds)
			{
        if (aTbl.containsKey(e))
        {
          var categoryName = aTbl.getCategoryName(e);

          if (categoryName != null)
          {
            switch (categoryName)
            {
              case "longWeapon":
                addClipNamePair(resDic, tags, e, e, longWepAnimType_, boneId_);
                break;
              case "shortWeapon":
                addClipNamePair(resDic, tags, e, e, shortWepAnimType_, boneId_);
                break;
              case "spAttack":
                // Only this case and the two spCombo cases can produce the extended name.
                addClipNamePair(resDic, tags, e, e, spAtkAnimType_, spAtkAnimType2_, boneId_);
                break;
              case "homeCommon":
              case "homeSpecific":
                // A null setting number formats as empty text, so in the battle mode, which never
                // sets it, a name comes out like anim_s__chr_001.
                addClipNamePair(resDic, tags, e, e, chrSettingNum_, boneId_);
                break;
              case "activeSkill":
                addClipNamePair(resDic, tags, e, e, chrNumber_, boneId_);
                break;
              case "hangerSpecial":
                addClipNamePair(resDic, tags, e, e, chrNumber_, boneId_);
                break;
              case "interlockCombat":
                addClipNamePair(resDic, tags, e, e, interlockMeleeId_, boneId_);
                break;
              case "armSkillOneshot":
                addClipNamePair(resDic, tags, e, e, chrNumber_, boneId_);
                break;
              case "legSkillOneshot":
                addClipNamePair(resDic, tags, e, e, chrNumber_, boneId_);
                break;
              case "armSkillLoop":
                addClipNamePair(resDic, tags, e, e, armNumber_, boneId_);
                break;
              case "legSkillLoop":
                addClipNamePair(resDic, tags, e, e, legNumber_, boneId_);
                break;
              case "spCombo":
                addClipNamePair(resDic, tags, e, e, spComboId_, spComboId2_, boneId_);
                break;
              case "spComboShot":
                addClipNamePair(resDic, tags, e, e, spComboId_, spComboId2_, boneId_);
                break;
              case "armSkillAdd":
                addClipNamePair(resDic, tags, e, e, armNumber_, boneId_);
                break;
              case "legSkillAdd":
                addClipNamePair(resDic, tags, e, e, legNumber_, boneId_);
                break;
              case "customHomeCommon":
              case "customHomeSpecific":
                addClipNamePair(resDic, tags, e, e, chrSettingNum_, boneId_);
                break;
              case "customHomeLongWeapon":
                addClipNamePair(resDic, tags, e, e, longWepAnimType_, boneId_);
                break;
              case "customHomeShortWeapon":
                addClipNamePair(resDic, tags, e, e, shortWepAnimType_, boneId_);
                break;
            }
          }
        }
        else if (e != null)
        {
          switch (e)
          {
            case "u01":
            case "u02":
              addClipNamePair(resDic, tags, e, e, chrNumber_, boneId_);
              break;
            case "v04":
              addClipNamePair(resDic, tags, e, e, armNumber_, boneId_);
              break;
            case "w04":
              addClipNamePair(resDic, tags, e, e, legNumber_, boneId_);
              break;
          }
        }
			}
			// One entry per tag for each matched state; this is empty if nothing matched.
			return resDic;
		}
	}
}
