/*
 * Shows a detail window for one weapon or equipment item by filling a scroll holder with rows in a
 * fixed order. The public create overloads either take user data directly, or build a level-1
 * weapon or equipment from a catalog id, with passive skills looked up in the master tables. A
 * memoca id opens the item detail window instead. The private create opens a SimpleWindow whose
 * body callback runs setup. setup pushes the spec, flavour, active skills (equipment only),
 * passive skills, memoca slots and evolution tree rows. A running sort priority is threaded
 * through each helper, which returns the next free value so rows stay in push order.
 */
using static Extensions;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;
using Common.DetailWin.ScrollHolder;

namespace Common.DetailWin.Armament
{
	[AddComponentMenu("Common/DetailWin/Armament")]
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		#region インスペクタアサイン
		[SerializeField]
		private UITextEx devName_;
		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster devIcon_;
		[SerializeField]
		private UITextEx name_;
		[SerializeField]
		private Common.DetailWin.ScrollHolder.ScrollHolder holder_;
		[SerializeField]
		private UIButtonEx closeBtn_;
		#endregion

		public Body() : base() { }

		#region 表示
		/// アクセサリ
		public static void create(RectTransform parent, UserData.Arma data, Action onClose = null)
		{
			create(Game.TexManager, parent, data, onClose);
		}

		/// 表示（ID指定）
		/// <param name="memocas">装備メモカ（ID）</param>
		public static void create(RectTransform parent, uint uid, uint[] memocas = null, Action onClose = null)
		{
			// A null memoca list becomes an empty array, so the constructed Wep or Equip always
			// receives a non-null attachment list.
			if(null == memocas)
			{
				memocas = new uint[0];
			}
			CatalogTableAccessor cata = Singleton<CatalogTableAccessor>.InstanceOrNull;
			// The catalog category alone decides the branch: weapon, equipment, memoca, or an
			// error stop.
			var cate = cata.get(uid).category;
			SkillpassiveTableAccessor skillpassive = Singleton<SkillpassiveTableAccessor>.Instance;
			if(cate == CatalogTableAccessor.Category.WeaponL
				|| cate == CatalogTableAccessor.Category.WeaponS)
			{
				Weapon_BaseTableAccessor wbase = Singleton<Weapon_BaseTableAccessor>.Instance;
				Weapon_SkillsTableAccessor wskill = Singleton<Weapon_SkillsTableAccessor>.Instance;
				List<uint> skill = new List<uint>();
				// Passive ids that convert to zero are dropped. Each remaining one is expanded
				// through the skills table into catalog ids. For example, three entries with one
				// converting to 0 give two lookups.
				var passples = wbase.getPassiveSkills(uid).Select(StrId.cnv).Where(a=>(0 != a));
				foreach(uint passple in passples.ToArray())
				{
					skill.AddRange(wskill.getCatalogIds(passple).Select(StrId.cnv));
				}
				// Builds a placeholder at level 1 with zero hp, exp and mCnt, so the window can
				// show master data for an item the user may not own.
				UserData.Wep d = new UserData.Wep(
					uid, 
					1, // lv
					0, // hp
					0, // exp
					skill.ToArray(),
					0, // mCnt
					memocas, // アタッチメモカ
					0, // unitメモカ
					false
				);
				create(Game.TexManager, parent, d, onClose);
			}
			else if(cate == CatalogTableAccessor.Category.EquipA
				|| cate == CatalogTableAccessor.Category.EquipL)
			{
				Equipment_BaseTableAccessor ebase = Singleton<Equipment_BaseTableAccessor>.Instance;
				Equipment_SkillsTableAccessor eskill = Singleton<Equipment_SkillsTableAccessor>.Instance;
				List<uint> skill = new List<uint>();
				var passples = ebase.getPassiveSkills(uid).Select(StrId.cnv).Where(a=>(0 != a));
				foreach(uint passple in passples.ToArray())
				{
					skill.AddRange(eskill.getCatalogIds(passple).Select(StrId.cnv));
				}
				UserData.Equip d = new UserData.Equip(
					uid, 
					1, // lv
					0, // hp
					0, // exp
					skill.ToArray(),
					0, // mCnt
					memocas,
					0, // unitメモカ
					false
				);
				create(Game.TexManager, parent, d, onClose);
			}
			else if(cate == CatalogTableAccessor.Category.Memoca)
			{
				// Memocas use the item window instead; onClose is not passed there.
				Common.ItemWin.ItemDetailWindow.create(parent, Game.TexManager, uid);
			}
			else
			{
				Diagnostics.Error.stop("武器・装備・メモカのidではない");
			}
		}

		/// 武器or装備
		private static void create(
			TexClusterForImage.ManagerRoot texManager,
			RectTransform parent,
			UserData.Arma data,
			Action onClose
		)
		{
			// The first callback handles a close request: it runs onClose, then closes the window.
			// The last callback casts the created body to Body, so the prefab named here must
			// carry this component.
			Sub.UI.SimpleWindow.SimpleWindow.create(
				parent,
				"ArmamentDetailWindow",
				new Vector2(741, 1082),
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				(Sub.UI.SimpleWindow.SimpleWindow a) =>
				{
					if(null != onClose)
					{
						onClose();
					}
					a.close(false);
				},
				false,
				false,
				(Sub.UI.SimpleWindow.SimpleWindow.BodyBase ret) =>
				{
					((Body)ret).setup(texManager, data, onClose);
				}
			);
		}
		/// 武器or装備
		private void setup(
			TexClusterForImage.ManagerRoot texManager,
			UserData.Arma data,
			Action onClose
		)
		{
			var cata = Singleton<CatalogTableAccessor>.InstanceOrNull;
			var wbase = Singleton<Weapon_BaseTableAccessor>.Instance;
			var ebase = Singleton<Equipment_BaseTableAccessor>.Instance;

			// The holder is set up before any row is pushed.
			holder_.setup(texManager, Common.DetailWin.ScrollHolder.ScrollHolder.Mode.Armament);
			name_.text = Configs.getMessageStr(cata.get(data.Id).getName());
			
			// Any data that is not a Wep is handled as equipment for the company lookup, the spec
			// type, the active section and the passive tables.
			bool iswep = (data is UserData.Wep);
			var comId = (iswep)
							? wbase.getCompany(data.Id)
							: ebase.getCompany(data.Id);
			var com = Singleton<CompanyTableAccessor>.Instance;
			devName_.text = Configs.getMessageStr(com.getName(comId));
			devIcon_.setup(texManager);
			var texName = com.getIcon(comId);
			// The same icon name is passed as both load arguments.
			devIcon_.load(texName, texName);

			// Each push takes the current value and increments it. For example, spec gets 0 and
			// flavour gets 1, so later sections start at 2.
			int nowSortPri = 0;
			holder_.push(new ElemInfo
				(data, 
				nowSortPri++,
				 (iswep)
				 	? ElemInfo.Type.WeaponSpec
				 	: ElemInfo.Type.EquipSpec
				)
			);
			holder_.push(new ElemInfo(ElemInfo.Type.Flavour, data.Id, nowSortPri++, false));
			if(!iswep)
			{
				// 装備武器のみパッシブのほかにアクティブを表示

				var equipData = (UserData.Equip)data;
				nowSortPri = activeSkill(equipData, nowSortPri);
			}
			if(iswep)
			{
				// The master passive ids and their open levels are parallel arrays, read by the
				// same index in passiveSkill.
				var wepSkillsAsIds = StrId.cnv(wbase.getPassiveSkills(data.Id));
				var openLvs = wbase.getPassiveSkillsOpenLevel(data.Id);
				nowSortPri = passiveSkill(data, nowSortPri, hasMemocaSlot(data), wepSkillsAsIds, openLvs);
			}
			else
			{
				var equipSkillsAsIds = StrId.cnv(ebase.getPassiveSkills(data.Id));
				var openLvs = ebase.getPassiveSkillsOpenLevel(data.Id);
				nowSortPri = passiveSkill(data, nowSortPri, hasMemocaSlot(data), equipSkillsAsIds, openLvs);
			}
			List<uint> evoTree = new List<uint>();
			if(iswep)
			{
				Weapon_RecipeTableAccessor wrp = Singleton<Weapon_RecipeTableAccessor>.Instance;
				// Collects remodel targets from recipes whose catalog id matches this item and
				// whose start time has already begun.
				foreach(uint rid in wrp.HashKeys)
				{
					IsOpenAccessor isOpen = wrp;
					bool isStory = TimeG.StartChecker.isStart(isOpen.getStartAt(rid));
					if(data.Id == wrp.getCatalogId(rid))
					{
						if(isStory)
						{
							evoTree.Add(wrp.getRemodelId(rid));
						}
					}
				}
			}
			else
			{
				Equipment_RecipeTableAccessor ert = Singleton<Equipment_RecipeTableAccessor>.Instance;
				foreach(uint rid in ert.HashKeys)
				{
					IsOpenAccessor isOpen = ert;
					bool isStory = TimeG.StartChecker.isStart(isOpen.getStartAt(rid));
					if(data.Id == ert.getCatalogId(rid))
					{
						if(isStory)
						{
							evoTree.Add(ert.getRemodelId(rid));
						}
					}
				}
			}
			// The label and tree rows are added only when at least one remodel target was found.
			if(evoTree.Count > 0)
			{
				holder_.push(new ElemInfo(ElemInfo.Type.EvoTreeLabel, nowSortPri++, false));
				holder_.push(new ElemInfo(data, evoTree.ToArray(), nowSortPri++));
			}

			// The close button repeats the window's close path: onClose first, then close.
			closeBtn_.onClick.AddListener
			(
				() =>
				{
					if(null != onClose)
					{
						onClose();
					}
					close();
				}
			);
		}

		private bool hasMemocaSlot(UserData.Arma arma)
		{
			return (0 < arma.MemocaSlotNum);
		}

		/// <summary>
		/// Pushes a label, a blank, a top frame, the equipment's active skill row and a trailing
		/// blank. Starting at 2, this uses priorities 2 to 6 and returns 7.
		/// </summary>
		private int activeSkill(UserData.Equip equip, int sortPri)
		{
			holder_.push(new ElemInfo(ElemInfo.Type.ActiveLabel, sortPri++, false));
			holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, false));
			holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sortPri++, false));

			holder_.push(new ElemInfo(equip, sortPri++, true));

			holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, false));

			return sortPri;
		}
		private int passiveSkill(UserData.Arma arma, int sortPri, bool hasMemocaSlot, uint[] masterSkills, ParameterTable.IArray<ushort> openLvs)
		{
			uint[] opennedPasvs = arma.LvData.PsvSkills;
			// isNa is true when the master list is empty or every entry is zero.
			var isNa = (0 >= masterSkills.Length) || masterSkills.All( _s => (0 == _s));
			// The section appears if the master table lists any skill, or if the item already has
			// opened passives.
			if(!(isNa) || 0 < opennedPasvs.Length)
			{
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, false));

				holder_.push(new ElemInfo(ElemInfo.Type.PassiveLabel, sortPri++, false));
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
				holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sortPri++, false));
				bool notEnoughPassiveSkillToShow = false;
				int stackIndex = -1;
				if(!isNa)
				{
					// Scanning from the end finds the last nonzero skill whose open level is above
					// the current level. With master [5,7,9], open levels [1,10,20] and Lv 5, it
					// stops at i=2.
					for(var i=masterSkills.Length-1; 0<=i; --i)
					{
						var _s = masterSkills[i];
						var _lv = openLvs[i];
						if(0 < _s
						&& arma.LvData.Lv < _lv)
						{
							notEnoughPassiveSkillToShow = true;
							stackIndex = i;
							break;
						}
					}
				}

				bool endOfShow = false;
				// Opened passives come first. The last one is flagged wrap only when no locked
				// skills follow.
				for(var i=0; i<opennedPasvs.Length; ++i)
				{
					endOfShow = (opennedPasvs.Length-1 <= i);
					var isWrap = (notEnoughPassiveSkillToShow)
									? false
									: endOfShow;
					holder_.push(new ElemInfo(ElemInfo.Type.PassiveSkill, opennedPasvs[i], sortPri++, isWrap));
				}
				if(notEnoughPassiveSkillToShow)
				{
					// Locked skills follow in master order, each shown by its open level. In the
					// example, indices 1 and 2 are pushed and only i=2 wraps, and only if at least
					// one opened passive was shown.
					for(var i=0; i<masterSkills.Length; ++i)
					{
						var _s = masterSkills[i];
						var _lv = openLvs[i];
						if(0 < _s
						&& arma.LvData.Lv < _lv)
						{
							var isWrap = (endOfShow) && !(stackIndex > i);
							holder_.push(new ElemInfo(_lv, sortPri++, isWrap));
						}
					}
				}


					holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));

				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
			}

			// The memoca section is tried even when the passive section was skipped.
			sortPri = memoca(arma, sortPri);

			return sortPri;
		}
		private int memoca(UserData.Arma arma, int sortPri)
		{
			// Pushes a label, a blank, a frame, one CustomInfo row per slot (the last one flagged
			// wrap) and two blanks. For example, with 3 slots only i=2 wraps.
			if(arma.MemocaSlotNum > 0)
			{
				holder_.push(new ElemInfo(ElemInfo.Type.CustomLabel, sortPri++, false));
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
				holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sortPri++, false));
				var memoca = new uint[arma.MemocaSlotNum];
				for(int i=0; i<arma.MemocaSlotNum; ++i)
				{
					memoca[i] = arma.getMemoca(i);
					holder_.push(new ElemInfo(ElemInfo.Type.CustomInfo, memoca[i], sortPri++, i == arma.MemocaSlotNum-1));
				}
				memoca = null;
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
			}
			return sortPri;
		}

		private void OnDestroy()
		{
			name_ = null;
			closeBtn_ = null;
			holder_ = null;
		}
		#endregion
	}
}
