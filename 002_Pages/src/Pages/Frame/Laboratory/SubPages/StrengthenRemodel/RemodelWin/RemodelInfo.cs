/*
 * Fills a remodel window for one owned arma. One side shows the base item's icon, name, level,
 * cost, evolution type and phase. The other side has one slot per recipe, each previewing the
 * remodeled item built from table data. setup must run first: it stores the remodel ids, the
 * selected recipe and the tap and hold callbacks that Update later fires from per-frame pointer
 * input. Tapping one of several slots selects it and refreshes the name, level, cost, material
 * list, description and comparison rows; a lone recipe is preselected instead. diffPhase reads the
 * stored ids afterwards.
 */
using Common.CatalogIcon;
using InputSystem;
using Sub.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UI.NumericText;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Root = UI.NumericText.Root;

namespace Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin
{
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/RemodelWin/RemodelInfo")]
	public class RemodelInfo : MonoBehaviourEx
	{
		[SerializeField]
		private AutoHandler baseIcon_;

		[SerializeField]
		private UITextEx baseName_;

		[SerializeField]
		private UITextEx baseLv_;

		[SerializeField]
		private UITextEx baseCost_;

		[SerializeField]
		private UIGraphicPointerInsideChecker baseInsideChecker_;

		[SerializeField]
		private UIFlipButton baseButton_;

		[SerializeField]
		private UITextEx baseType_;

		[SerializeField]
		private Root basePhase_;

		/// <summary>
		/// One arrow group per possible recipe count; setup shows only element count minus one, so
		/// two recipes use arrows_[1].
		/// </summary>
		[SerializeField]
		private SelectArrows[] arrows_;

		/// <summary>
		/// Per-slot arrays: icon_, type_, phase_, button_ and the two frame arrays are all indexed
		/// by recipe position.
		/// </summary>
		[SerializeField]
		private AutoHandler[] icon_;

		[SerializeField]
		private UITextEx name_;

		[SerializeField]
		private UITextEx lv_;

		[SerializeField]
		private UITextEx cost_;

		[SerializeField]
		private UIGraphicPointerInsideChecker[] insideChecker_;

		[SerializeField]
		private UIFlipButton[] button_;

		[SerializeField]
		private SelectionFrame[] selectionFrame_;

		[SerializeField]
		private SelectionFrame[] notSelectionFrame_;

		[SerializeField]
		private UITextEx[] type_;

		[SerializeField]
		private Root[] phase_;

		[SerializeField]
		private UITextEx desc_;

		[SerializeField]
		private Animator cmpWin_;

		/// <summary>
		/// Comparison rows, filled one per item pattern entry of the selected remodel; the rest are
		/// hidden.
		/// </summary>
		[SerializeField]
		private CompItem[] items_;

		/// <summary>
		/// Seconds to wait before the comparison window first reopens after a selection; later
		/// selections wait zero.
		/// </summary>
		[SerializeField]
		private float openFirstCmpWin_ = 1f;

		private FingerInput baseFingerInput_ = new FingerInput(false);

		/// <summary>
		/// One input tracker per remodel slot; Update indexes it by insideChecker_, so at most
		/// three checkers can be wired.
		/// </summary>
		private FingerInput[] remodelFingerInput_ = new FingerInput[]
		{
			new FingerInput(false),
			new FingerInput(false),
			new FingerInput(false)
		};

		private Action onHoldingBase_;

		private Action onTapBase_;

		private Action<int> onHoldingRemodel_;

		private Action<int> onTapRemodel_;

		private uint uid_;

		/// <summary>
		/// Parallel to the recipeId list passed to setup; diffPhase and the tap callbacks index it
		/// by slot.
		/// </summary>
		private List<uint> remodelIds_;

		/// <summary>
		/// -1 means no recipe selected; set to 0 at once when only one recipe exists.
		/// </summary>
		private int selectRecipe_;

		public int SelectRecipe
		{
			get
			{
				return selectRecipe_;
			}
		}

		/// <summary>
		/// Must be called before Update can dispatch taps and before diffPhase; recipeId order
		/// decides slot order and must match the order of body's material arrays.
		/// </summary>
		public void setup(Body body, TexClusterForImage.ManagerRoot texManager, UserData.Arma arma, List<string> recipeId)
		{
			MessageTableAccessor mt = Singleton<MessageTableAccessor>.Instance;
			CatalogTableAccessor ct = Singleton<CatalogTableAccessor>.Instance;
			Weapon_RecipeTableAccessor wt = Singleton<Weapon_RecipeTableAccessor>.Instance;
			Equipment_RecipeTableAccessor et = Singleton<Equipment_RecipeTableAccessor>.Instance;
			Evo_CompareTableAccessor ect = Singleton<Evo_CompareTableAccessor>.Instance;
			uid_ = arma.Id;
			CatalogTableAccessor.Category category = ct.get(uid_).category;
			bool isWep;
			if (category == CatalogTableAccessor.Category.WeaponL || category == CatalogTableAccessor.Category.WeaponS)
			{
				isWep = true;
			}
			else
			{
				isWep = false;
			}
			uint[] memocaIds = new uint[arma.MemocaSlotNum];
			for (int i = 0; i < memocaIds.Length; i++)
			{
				memocaIds[i] = arma.getMemoca(i);
			}
			Array.ForEach<CompItem>(this.items_, delegate(CompItem x)
			{
				x.gameObject.SetActive(false);
			});
			this.baseIcon_.setup(texManager);
			AutoHandler[] array = this.icon_;
			for (int j = 0; j < array.Length; j++)
			{
				AutoHandler autoHandler = array[j];
				autoHandler.setup(texManager);
			}
			// Reset before the branches below, so a multi-recipe window starts with nothing
			// selected.
			this.selectRecipe_ = -1;
			RectTransform parentRT = null;
			// Climbs to the topmost RectTransform above WindowRoot; detail windows are created
			// there so they sit above the whole frame.
			for (RectTransform windowRoot = FramePageController.WindowRoot; windowRoot != null; windowRoot = (windowRoot.parent as RectTransform))
			{
				parentRT = windowRoot;
			}
			this.baseIcon_.load(arma);
			short quality = arma.LvData.Quality;
			this.baseName_.text = mt.getMessage(ct.get(this.uid_).getName());
			Action openDetailBase = delegate()
			{
				Common.DetailWin.Armament.Body.create(parentRT, arma, null);
				// Deactivating and reactivating the button's GameObject re-runs its
				// OnDisable/OnEnable.
				this.baseButton_.gameObject.SetActive(false);
				this.baseButton_.gameObject.SetActive(true);
			};
			Action<UITextEx, uint> typePrint = delegate(UITextEx t, uint id)
			{
				string evoType = ect.getEvoType(id);
				if (string.IsNullOrEmpty(evoType))
				{
					t.text = string.Empty;
				}
				else
				{
					t.text = mt.getMessage(evoType);
				}
			};
			Action<Root, uint> phasePrint = delegate(Root t, uint id)
			{
				// Sets the phase only when the id is a key of the phase table; otherwise the Root
				// keeps whatever value it had.
				Action<uint[], Func<uint, byte>> search = delegate(uint[] hashKeys, Func<uint, byte> getPhase)
				{
					if (hashKeys.Contains(id))
					{
						t.setValue(new double?((double)getPhase(id)), false);
					}
				};
				CatalogTableAccessor.Category cat = ct.get(id).category;
				if (cat != CatalogTableAccessor.Category.EquipA && cat != CatalogTableAccessor.Category.EquipL)
				{
					if (cat == CatalogTableAccessor.Category.WeaponL || cat == CatalogTableAccessor.Category.WeaponS)
					{
						Weapon_Evo_PhaseTableAccessor weapon_Evo_PhaseTableAccessor = Singleton<Weapon_Evo_PhaseTableAccessor>.Instance;
						search(weapon_Evo_PhaseTableAccessor.HashKeys, new Func<uint, byte>(weapon_Evo_PhaseTableAccessor.getPhase));
					}
				}
				else
				{
					Equipment_Evo_PhaseTableAccessor equipment_Evo_PhaseTableAccessor = Singleton<Equipment_Evo_PhaseTableAccessor>.Instance;
					search(equipment_Evo_PhaseTableAccessor.HashKeys, new Func<uint, byte>(equipment_Evo_PhaseTableAccessor.getPhase));
				}
			};
			typePrint(this.baseType_, this.uid_);
			phasePrint(this.basePhase_, this.uid_);
			this.onTapBase_ = delegate()
			{
				Sound.Player.playSE("button_positive");
				openDetailBase();
			};
			this.onHoldingBase_ = delegate()
			{
				openDetailBase();
			};
			List<UserData.Arma> remodel = new List<UserData.Arma>();
			List<bool> enableToCreateRemodel = new List<bool>();
			this.remodelIds_ = new List<uint>();
			int maxLv = 0;
			List<int> remodelMaxLv = new List<int>();
			if (isWep)
			{
				Weapon_BaseTableAccessor weapon_BaseTableAccessor = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
				// Each remodel preview below copies the base's upgrade count, quality and memoca
				// ids, taking only its id and skills from the remodel's table row.
				maxLv = (int)weapon_BaseTableAccessor.getMaxLv(this.uid_);
				uint[] array2 = StrId.cnv(new string[]
				{
					"ws_cmn_3_tbl_satk_p_01_a",
					"ws_cmn_3_tbl_satk_e_01_a"
				});
				Weapon_SkillsTableAccessor weapon_SkillsTableAccessor = Singleton<Weapon_SkillsTableAccessor>.Instance;
				foreach (string current in recipeId)
				{
					uint remodelId_ = wt.getRemodelId(current);
					List<uint> list = new List<uint>();
					ParameterTable.IArray<string> passiveSkills = weapon_BaseTableAccessor.getPassiveSkills(remodelId_);
					// Passive skill names are hashed to ids and zero ids are dropped before their
					// catalog ids are collected.
					foreach (uint num in (from x in (from x in passiveSkills
					select StrId.cnv(x)).ToArray<uint>()
					where x != 0u
					select x).ToArray<uint>())
					{
						ParameterTable.IArray<string> catalogIds = weapon_SkillsTableAccessor.getCatalogIds(num);
						IEnumerable<uint> source = catalogIds.Select(StrId.cnv);
						uint[] collection = new uint[source.Count<uint>()];
						// For the two listed skill ids, zeros are added in place of the real
						// catalog ids, keeping the same count of entries.
						list.AddRange((!array2.Contains(num)) ? source : collection);
					}
					this.remodelIds_.Add(remodelId_);
					remodelMaxLv.Add((int)weapon_BaseTableAccessor.getMaxLv(remodelId_));
					// Level is 1 when the recipe does not take over level, else the base's current
					// level; e.g. base Lv 40 with take-over yields a Lv 40 preview.
					remodel.Add(new UserData.Wep(remodelId_, (wt.getIsTakeOverLevel(current) == 0u) ? 1 : ((int)arma.LvData.Lv), (int)arma.LvData.UpgCnt, 0L, list.ToArray(), quality, memocaIds, 0L, true));
				}
			}
			else
			{
				Equipment_BaseTableAccessor equipment_BaseTableAccessor = Singleton<Equipment_BaseTableAccessor>.InstanceOrNull;
				maxLv = (int)equipment_BaseTableAccessor.getMaxLv(this.uid_);
				Equipment_SkillsTableAccessor equipment_SkillsTableAccessor = Singleton<Equipment_SkillsTableAccessor>.Instance;
				foreach (string current2 in recipeId)
				{
					uint remodelId_2 = et.getRemodelId(current2);
					List<uint> list2 = new List<uint>();
					ParameterTable.IArray<string> passiveSkills2 = equipment_BaseTableAccessor.getPassiveSkills(remodelId_2);
					foreach (uint num2 in (from a in (from x in passiveSkills2
					select StrId.cnv(x)).ToArray<uint>()
					where 0u != a
					select a).ToArray<uint>())
					{
						list2.AddRange(from x in equipment_SkillsTableAccessor.getCatalogIds(num2)
						select StrId.cnv(x));
					}
					this.remodelIds_.Add(remodelId_2);
					remodelMaxLv.Add((int)equipment_BaseTableAccessor.getMaxLv(remodelId_2));
					remodel.Add(new UserData.Equip(remodelId_2, (et.getIsTakeOverLevel(current2) == 0u) ? 1 : ((int)arma.LvData.Lv), (int)arma.LvData.UpgCnt, 0L, list2.ToArray(), quality, memocaIds, 0L, true));
				}
			}
			bool isFirst = true;
			int? remodelCount = (this.remodelIds_ != null) ? new int?(this.remodelIds_.Count) : null;
			// remodelIds_ was just assigned, so in practice this branch runs when at least one
			// recipe was given.
			if (remodelCount.GetValueOrDefault() != 0 || remodelCount == null)
			{
				for (int r = 0; r < this.remodelIds_.Count; r++)
				{
					enableToCreateRemodel.Add(true);
					// A null material list for a recipe leaves it creatable; otherwise each
					// material must be held in at least the required amount, e.g. 2 owned against
					// 3 needed makes it false.
					for (int j = 0; body.MaterialUids[r] != null && j < body.MaterialUids[r].Length; j++)
					{
						enableToCreateRemodel[r] &= (UserStatus.Instance.itemList.getAmount(body.MaterialUids[r][j]) >= body.MaterialNums[r][j]);
					}
				}
				Action<uint> setCompItem = delegate(uint id)
				{
					ParameterTable.IArray<string> itemPattern = ect.getItemPattern(id);
					ParameterTable.IArray<string> special = ect.getSpecial(id);
					int k;
					for (k = 0; itemPattern != null && k < itemPattern.Count; k++)
					{
						this.items_[k].gameObject.SetActive(true);
						float num3 = 0f;
						// Ratio of the remodel's value to the base's value for the same pattern
						// slot; 150 against 100 gives 1.5.
						num3 = 1f * (float)ect.getItemValue(id)[k] / (float)ect.getItemValue(arma.Id)[k];
						// The special flag is null when the remodel has no special list, otherwise
						// whether this pattern entry is listed as special.
						this.items_[k].set(mt.getMessage(itemPattern[k]), num3, (special != null) ? new bool?(special.ToList<string>().Contains(itemPattern[k])) : null);
					}
					while (k < this.items_.Length)
					{
						this.items_[k].gameObject.SetActive(false);
						k++;
					}
				};
				// The recipe's own description wins; the comparison table's text for the remodel
				// id is the fallback.
				Func<int, string> getEvoDesc = delegate(int i)
				{
					string text = string.Empty;
					if (isWep)
					{
						text = wt.getEvoDesc(recipeId[i]);
					}
					else
					{
						text = et.getEvoDesc(recipeId[i]);
					}
					if (string.IsNullOrEmpty(text))
					{
						text = ect.getEvoDesc(this.remodelIds_[i]);
					}
					return text;
				};
				Func<int, string> getLvText = delegate(int i)
				{
					string format = mt.getMessage("P_LAB_MSG_REMODEL_LV_FORMAT");
					return string.Format(format, (!isWep) ? ((et.getIsTakeOverLevel(recipeId[i]) == 0u) ? 1 : ((int)arma.LvData.Lv)) : ((wt.getIsTakeOverLevel(recipeId[i]) == 0u) ? 1 : ((int)arma.LvData.Lv)), remodelMaxLv[i], "ffFFff");
				};
				int slot;
				for (slot = 0; slot < remodel.Count; slot++)
				{
					this.icon_[slot].load(remodel[slot]);
					// A slot is marked valid only when every material is in stock and the base has
					// reached its max level.
					this.icon_[slot].Body.isValid = (enableToCreateRemodel[slot] && arma.LvData.Lv >= arma.LvData.MaxLv);
					typePrint(this.type_[slot], remodel[slot].Id);
					phasePrint(this.phase_[slot], remodel[slot].Id);
				}
				// Slots beyond the recipe count are hidden through their button's parent object.
				while (slot < this.button_.Length)
				{
					this.button_[slot].transform.parent.gameObject.SetActive(false);
					slot++;
				}
				Array.ForEach<SelectArrows>(this.arrows_, delegate(SelectArrows x)
				{
					x.setActive(false);
				});
				this.arrows_[remodel.Count - 1].setActive(true);
				SelectArrows arrow = this.arrows_[remodel.Count - 1];
				arrow.allOff();
				// With one recipe there is nothing to choose, so it is selected and shown in full
				// right away.
				if (remodel.Count == 1)
				{
					this.name_.text = mt.getMessage(ct.get(this.remodelIds_[0]).getName());
					this.lv_.text = getLvText(0);
					this.cost_.text = string.Format(mt.getMessage("P_LAB_MSG_REMODEL_COST_FORMAT"), remodel[0].LvData.Cost);
					arrow.selectOn(0);
					body.showMaterial(0);
					this.selectRecipe_ = 0;
					SelectionFrame[] array2 = this.selectionFrame_;
					for (int j = 0; j < array2.Length; j++)
					{
						SelectionFrame selectionFrame = array2[j];
						selectionFrame.setVisible(false, true);
					}
					SelectionFrame[] array3 = this.notSelectionFrame_;
					for (int j = 0; j < array3.Length; j++)
					{
						SelectionFrame selectionFrame2 = array3[j];
						selectionFrame2.setVisible(true, true);
					}
					string evoDesc = getEvoDesc(0);
					if (string.IsNullOrEmpty(evoDesc))
					{
						Diagnostics.Error.warn("進化説明文が見つからないのはおかしい", null);
						this.desc_.rectTransform.gameObject.SetActive(false);
					}
					else
					{
						this.desc_.text = mt.getMessage(evoDesc);
						this.desc_.gameObject.SetActive(false);
						this.desc_.gameObject.SetActive(true);
						this.cmpWin_.SetBool("Visible", true);
					}
					setCompItem(this.remodelIds_[0]);
				}
				else
				{
					// With several recipes the detail fields stay blank and a prompt is shown
					// until a slot is tapped.
					this.name_.text = string.Empty;
					this.lv_.text = string.Empty;
					this.cost_.text = string.Empty;
					SelectionFrame[] array4 = this.selectionFrame_;
					for (int j = 0; j < array4.Length; j++)
					{
						SelectionFrame selectionFrame3 = array4[j];
						selectionFrame3.setVisible(false, true);
					}
					this.desc_.text = mt.getMessage("EVO_MSG_SELECT_ITEM");
					this.cmpWin_.SetBool("Visible", false);
					body.noSelect();
				}
				Action<int> openDetailRemodel = delegate(int n)
				{
					Common.DetailWin.Armament.Body.create(parentRT, remodel[n], null);
					this.button_[n].transform.parent.gameObject.SetActive(false);
					this.button_[n].transform.parent.gameObject.SetActive(true);
				};
				this.onTapRemodel_ = delegate(int n)
				{
					Sound.Player.playSE("button_positive");
					// A lone recipe is already selected, so a tap opens its detail window instead;
					// tapping the selected slot among several does nothing.
					if (remodel.Count == 1)
					{
						openDetailRemodel(n);
					}
					else if (this.selectRecipe_ != n)
					{
						if (this.selectRecipe_ >= 0)
						{
							// Restores the previously selected slot's frames before marking the
							// new one.
							this.selectionFrame_[this.selectRecipe_].setVisible(false, false);
							this.notSelectionFrame_[this.selectRecipe_].setVisible(true, false);
						}
						this.selectRecipe_ = n;
						this.selectionFrame_[this.selectRecipe_].setVisible(true, false);
						this.notSelectionFrame_[this.selectRecipe_].setVisible(false, false);
						arrow.selectOn(this.selectRecipe_);
						this.name_.text = mt.getMessage(ct.get(this.remodelIds_[n]).getName());
						this.lv_.text = getLvText(n);
						this.cost_.text = string.Format(mt.getMessage("P_LAB_MSG_REMODEL_COST_FORMAT"), remodel[n].LvData.Cost);
						body.showMaterial(n);
						string evoDesc2 = getEvoDesc(n);
						if (string.IsNullOrEmpty(evoDesc2))
						{
							this.desc_.text = string.Empty;
						}
						else
						{
							this.desc_.text = mt.getMessage(evoDesc2);
							this.desc_.gameObject.SetActive(false);
							this.desc_.gameObject.SetActive(true);
							// Waits openFirstCmpWin_ seconds on the first selection and zero
							// afterwards, hides the comparison window, then 0.1 s later shows it
							// refilled for slot n. AddTo ties the subscription to this
							// GameObject's lifetime.
							Observable.Delay<Unit>(Observable.Do<Unit>(Observable.Delay<Unit>(Observable.ReturnUnit(), TimeSpan.FromSeconds((double)((!isFirst) ? 0f : this.openFirstCmpWin_))), delegate(Unit _)
							{
								isFirst = false;
								this.cmpWin_.SetBool("Visible", false);
							}), TimeSpan.FromSeconds(0.1)).Subscribe(delegate(Unit _)
							{
								this.cmpWin_.SetBool("Visible", true);
								setCompItem(this.remodelIds_[n]);
							}).AddTo(base.gameObject);
						}
					}
				};
				this.onHoldingRemodel_ = delegate(int n)
				{
					openDetailRemodel(n);
				};
			}
			else
			{
				// No recipes: slot icons are released, texts cleared and remodel callbacks removed
				// so Update ignores slot input.
				AutoHandler[] array4 = this.icon_;
				for (int j = 0; j < array4.Length; j++)
				{
					AutoHandler autoHandler2 = array4[j];
					autoHandler2.release();
				}
				this.name_.text = string.Empty;
				this.lv_.text = string.Empty;
				this.cost_.text = string.Empty;
				this.onTapRemodel_ = (this.onHoldingRemodel_ = null);
				CompItem[] array5 = this.items_;
				for (int j = 0; j < array5.Length; j++)
				{
					CompItem compItem = array5[j];
					compItem.gameObject.SetActive(false);
				}
			}
			// Base level text turns red when below its max level, matching the rule that
			// remodeling needs a max-level base.
			this.baseLv_.text = string.Format(mt.getMessage("P_LAB_MSG_REMODEL_LV_FORMAT"), arma.LvData.Lv, maxLv, (arma.LvData.Lv < maxLv) ? "ff0000" : "ffFFff");
			this.baseCost_.text = string.Format(mt.getMessage("P_LAB_MSG_REMODEL_COST_FORMAT"), arma.LvData.Cost);
		}

		/// <summary>
		/// Returns the base phase minus the phase of remodel n, treating ids missing from the phase
		/// tables as 0; base 2 and remodel 3 give -1.
		/// </summary>
		public int diffPhase(int n)
		{
			CatalogTableAccessor ct = Singleton<CatalogTableAccessor>.Instance;
			Func<uint, int> getPhase = delegate(uint i)
			{
				CatalogTableAccessor.Category category = ct.get(i).category;
				if (category != CatalogTableAccessor.Category.EquipA && category != CatalogTableAccessor.Category.EquipL)
				{
					if (category == CatalogTableAccessor.Category.WeaponL || category == CatalogTableAccessor.Category.WeaponS)
					{
						Weapon_Evo_PhaseTableAccessor weapon_Evo_PhaseTableAccessor2 = Singleton<Weapon_Evo_PhaseTableAccessor>.Instance;
						if (weapon_Evo_PhaseTableAccessor2.HashKeys.Contains(i))
						{
							return (int)weapon_Evo_PhaseTableAccessor2.getPhase(i);
						}
					}
				}
				else
				{
					Equipment_Evo_PhaseTableAccessor equipment_Evo_PhaseTableAccessor2 = Singleton<Equipment_Evo_PhaseTableAccessor>.Instance;
					if (equipment_Evo_PhaseTableAccessor2.HashKeys.Contains(i))
					{
						return (int)equipment_Evo_PhaseTableAccessor2.getPhase(i);
					}
				}
				return 0;
			};
			return getPhase(this.uid_) - getPhase(this.remodelIds_[n]);
		}

		private void Update()
		{
			// Input is skipped until every checker is assigned.
			if (null == this.baseInsideChecker_)
			{
				return;
			}
			if (this.insideChecker_.Any((UIGraphicPointerInsideChecker x) => x == null))
			{
				return;
			}
			// Feeds each tracker the pointer-inside state every frame; taps and holds are then
			// read from the trackers' last results.
			this.baseFingerInput_.update(this.baseInsideChecker_.IsPointerInside);
			for (int i = 0; i < this.insideChecker_.Length; i++)
			{
				this.remodelFingerInput_[i].update(this.insideChecker_[i].IsPointerInside);
			}
			if (this.baseFingerInput_.IsLastTapped)
			{
				FingerInput.TappedParam lastTappedParam = this.baseFingerInput_.LastTappedParam;
				if (lastTappedParam.isShortTap)
				{
					if (this.onTapBase_ != null)
					{
						this.onTapBase_();
					}
				}
			}
			if (this.baseFingerInput_.IsLastDragged)
			{
				FingerInput.DraggedParam lastDraggedParam = this.baseFingerInput_.LastDraggedParam;
				// Only the first moment a hold completes fires the callback, so one long press
				// opens a single detail window.
				if (lastDraggedParam.isCompHoldFirst)
				{
					if (this.onHoldingBase_ != null)
					{
						this.onHoldingBase_();
					}
				}
			}
			for (int j = 0; j < this.insideChecker_.Length; j++)
			{
				if (this.remodelFingerInput_[j].IsLastTapped)
				{
					if (this.remodelFingerInput_[j].LastTappedParam.isShortTap)
					{
						if (this.onTapRemodel_ != null)
						{
							this.onTapRemodel_(j);
						}
					}
				}
				if (this.remodelFingerInput_[j].IsLastDragged)
				{
					if (this.remodelFingerInput_[j].LastDraggedParam.isCompHoldFirst)
					{
						if (this.onHoldingRemodel_ != null)
						{
							this.onHoldingRemodel_(j);
						}
					}
				}
			}
		}

		private void OnDestroy()
		{
			// Drops the input trackers, callbacks and id list so the closures built in setup are
			// released with this component.
			this.baseFingerInput_ = null;
			for (int i = 0; i < this.remodelFingerInput_.Length; i++)
			{
				this.remodelFingerInput_[i] = null;
			}
			this.remodelFingerInput_ = null;
			this.onHoldingBase_ = null;
			this.onTapBase_ = null;
			this.onHoldingRemodel_ = null;
			this.onTapRemodel_ = null;
			if (this.remodelIds_ != null)
			{
				this.remodelIds_.Clear();
			}
			this.remodelIds_ = null;
		}
	}
}
