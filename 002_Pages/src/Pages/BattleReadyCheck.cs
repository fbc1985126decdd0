/*
 * Checks whether a battle may start, based on the player's loadout and inventory limits, and
 * reports any problems in a dialog or as toasts. The static evaluate overloads run some of the
 * checks against UserStatus: unit equipment cost, the cube total, the armament count, and
 * gold/energy caps. They pack the pass/fail results into a Result. Result stores one error flag
 * per check plus a combined isReady, in which cube and gold/energy overflow block the battle only
 * when their option flags are set. Callers then use requestErrorWindow to open a dialog whose
 * handle Dispose can close, or tryShowToast for overflows that are only warned about.
 */
using UnityEngine;
using System.Linq;
using Common.Toast;
using Sub.UI.SimpleWindow;
using UserData;

namespace Pages
{
	namespace Frame.QuestTop {
		public class BattleReadyCheck {
			/// <summary>
			/// Outcome of one readiness evaluation; it is disposable so that its owner can close
			/// any error window it opened.
			/// </summary>
			public class Result : System.IDisposable
			{
				public readonly bool isReady;
				public readonly bool errorUnitCostOver;
				public readonly bool errorCubeCapOver;
				public readonly bool errorArmCapOver;
				public readonly bool errorMemocaCapOver;
				public readonly bool errorGECapOver;
	            /// <summary>
	            /// Handle of the dialog currently open; it is cleared by the dialog's button
	            /// callbacks or by Dispose, so null means no window is open.
	            /// </summary>
	            Sub.UI.SimpleWindow.SimpleWindow hdl_;

	            /// <summary>
	            /// Each argument is true when its check passed, and each defaults to true so a
	            /// caller can leave a check out; the error flags store the negations.
	            /// </summary>
	            public Result(bool isReadyUnitCost = true, bool isReadyCubeCapOver = true,bool isReadyArmCapOver = true, bool isReadyMemocaCapOver = true, bool isReadyGECapOver = true) {

					errorUnitCostOver = !isReadyUnitCost;
					errorCubeCapOver = !isReadyCubeCapOver;
					errorArmCapOver = !isReadyArmCapOver;
					errorMemocaCapOver = !isReadyMemocaCapOver;
					errorGECapOver = !isReadyGECapOver;

					var opt = Singleton<global::Config.OptionParameters>.Instance;
					// Cube and gold/energy failures make isReady false only while the matching
					// option is on. For example, a failed cube check with IsShellOverflowWin off
					// leaves isReady true but errorCubeCapOver true, which tryShowToast then
					// reports.
					isReady = isReadyUnitCost && 
							  (isReadyCubeCapOver || !opt.IsShellOverflowWin.Value) && 
							  isReadyArmCapOver &&
							  isReadyMemocaCapOver &&
					          (isReadyGECapOver || !opt.IsGoldAnimaOverflowWin.Value);
				}

	            /// <summary>
	            /// Safe to call twice: the handle is cleared after closing, so a second call
	            /// returns at once.
	            /// </summary>
	            public void Dispose() {
	                if (hdl_ == null) return;
	                hdl_.close(false, null, true);
	                hdl_ = null;
	            }
				//onClose... closeボタン または 回避ボタン
	            public void requestErrorWindow(System.Action onIgnore, System.Action onClose, RectTransform parent = null) {
	                // When ready, nothing opens and neither callback fires, so the caller must
	                // handle that case itself.
	                if (isReady) return;

	                var msg = string.Empty;
	                // Looks up the text for a message id and joins it on with a newline, so the
	                // first line has no leading newline.
	                var append = new System.Action<string>(mId => {
	                    msg += (!string.IsNullOrEmpty(msg) ? "\n" : string.Empty) + Configs.getMessageStr(mId);
	                });

	                // Closes a window this Result opened earlier before hdl_ is overwritten by the
	                // new one.
	                Dispose();
	                // Armament over its cap gets an OK-only dialog with just that message, so
	                // onIgnore is never called and the other errors are not listed.
	                if (errorArmCapOver) {
	                    if (errorArmCapOver) {
	                        append("P_QUESTTOP_MSG_BATTLE_READY_ERROR_ARM");
	                    }
	                    openWindow(msg, onClose, parent);
	                }
	                else {
	                    // Every other failed check adds its own line; for example, cost and cube
	                    // failures give the cost line, then the cube line, then the description
	                    // line.
	                    if (errorUnitCostOver) {
	                        append("P_QUESTTOP_MSG_BATTLE_READY_ERROR_COST");
	                    }
	                    if (errorCubeCapOver) {
	                        append("P_QUESTTOP_MSG_BATTLE_READY_ERROR_CUBE");
	                    }
	                    if( errorMemocaCapOver ){
	                        append("P_QUESTTOP_MSG_BATTLE_READY_ERROR_MEMOCA");
	                    }
					    if( errorGECapOver ){
	                        append("P_QUESTTOP_MSG_BATTLE_READY_ERROR_GOLDANIMA");
	                    }
                        // The description goes last and only when at least one error line exists.
                        if (!string.IsNullOrEmpty(msg)) {
	                        append("P_QUESTTOP_MSG_BATTLE_READY_ERROR_DESC");
	                    }
	                    // Two-button dialog: its first callback runs onIgnore and its second runs
	                    // onClose.
	                    openWindow(msg, onIgnore, onClose, parent);
	                }
	            }
				/// <summary>
				/// Toasts exactly the overflow cases that did not block isReady, because the option
				/// is off; both toasts can appear, and the result does not depend on isReady.
				/// </summary>
				public void tryShowToast() {
					var opt = Singleton<global::Config.OptionParameters>.Instance;
					if (errorGECapOver && !opt.IsGoldAnimaOverflowWin.Value) {
						Root.show(Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_BATTLE_READY_ERROR_GOLDANIMA_TOAST"),
									true); 
					}
					if (errorCubeCapOver && !opt.IsShellOverflowWin.Value) {
						Root.show(Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_BATTLE_READY_ERROR_CUBE_TOAST"),
									true);
					}
				}

				/// <summary>
				/// The callback clears hdl_ before calling onClose, so a later Dispose does not
				/// close the dialog again; the parent defaults to FramePageController.WindowRoot.
				/// </summary>
				void openWindow(string msg, System.Action onClose, RectTransform parent = null) {
					hdl_ = SimpleDialog.createOk(parent ?? FramePageController.WindowRoot, 
					                   Configs.getMessageStr("P_QUESTTOP_MSG_BATTLE_READY_TITLE"),
					                   msg,
					                   (a) => {
					                       hdl_ = null;
					                       if (onClose != null) {
					                           onClose();
					                       }
					                       return true;
					                   },
					                   null);
				}
	            void openWindow(string msg, System.Action onIgnore, System.Action onClose, RectTransform parent = null) {
					// Both callbacks clear hdl_ first, for the same reason as in the OK dialog.
					hdl_ = SimpleDialog.createYesNo(parent ?? FramePageController.WindowRoot, 
					                   Configs.getMessageStr("P_QUESTTOP_MSG_BATTLE_READY_TITLE"),
					                   msg,
					                   (a) => {
					                       hdl_ = null;
					                       if (onIgnore != null) {
					                           onIgnore();
					                       }
					                       return true;
					                   },
					                   (a) => {
					                       hdl_ = null;
					                       if (onClose != null) {
					                           onClose();
					                       }
					                       return true;
					                   },
					                   null);
				}
			}
			
			public static Result evaluate() {
				//セットしているユニットのコストがなかったらtrue

				var isReadyCube = isReadyCubeCapOver();
				// Without units the unit-cost check is passed as true; memoca is always passed as
				// true here.
				return new Result(true, isReadyCube, isReadyArmament(), true ,isReadyGE());
			}

			//未設定ユニットはチェックから除外する
			public static Result evaluate(Unit[] units) {
				// Runs all four checks in turn and passes them positionally in the constructor's
				// parameter order, with memoca fixed at true.
				var b1 = isReadyUnitCost(units);
				var isReadyCube = isReadyCubeCapOver();
				var b3 = isReadyArmament();
				var b4 = isReadyGE();

				return new Result(b1, isReadyCube, b3, true ,b4);
			}

			//ユニット1件だけ
			public static Result evaluate(Unit unit) {
				// Same checks as the array overload, with cost checked for only the one unit.
				var b1 = isReadyUnitCost(unit);
				var isReadyCube = isReadyCubeCapOver();
				var b3 = isReadyArmament();
				var b4 = isReadyGE();

				return new Result(b1, isReadyCube, b3, true ,b4);
			}

			public static Result evaluateHexSkip() {
				//セットしているユニットのコストがなかったらtrue

				var isReadyCube = isReadyCubeCapOver();
				// Skips the armament check as well as unit cost, so only the cube and gold/energy
				// results can fail.
				return new Result(true, isReadyCube, true, true ,isReadyGE());
			}

			//未設定ユニットはチェックから除外する
			static bool isReadyUnitCost(Unit[] units) {
				
				// True when no unit fails; an empty array gives true.
				var notReadyUnit = units.Where(x => !isReadyUnitCost(x)).FirstOrDefault();
				return notReadyUnit == null;
			}
			//ユニット1件だけ
			static bool isReadyUnitCost(Unit unit) {

				// A missing unit or a unit without a character counts as ready.
				if (unit == null) return true;
				if (unit.Character == null) return true;

				// The four equipment costs must not exceed the character's level cost; for
				// example, 3+4+2+1=10 against 10 passes, and 11 fails.
				return calcTotalCost(unit.Character) <= unit.Character.LvData.Cost;
			}
			static bool isReadyCubeCapOver() {

				var mdlTable = Singleton<CatalogTableAccessor>.Instance;
				// Sums the amounts of every owned item whose catalog category is Cube, adding them
				// up in a long.
				var cube = UserStatus.Instance.itemList
					.Where(i => mdlTable.get(i.id).category == CatalogTableAccessor.Category.Cube)
					.ToArray();
				var total = 0L;
				foreach (var c in cube) {
					total += c.amount;
				}
				// Strictly below the max: a total of 500 with a max of 500 fails.
				return total < UserStatus.Instance.MaxTotalCubeAmount;
			}
			static bool isReadyArmament() {
				// Equipment plus weapons may equal the max (<=), unlike cubes and gold/energy,
				// which must stay strictly below.
				return UserStatus.Instance.equipmentList.Count + UserStatus.Instance.weaponList.Count 
					<= UserStatus.Instance.MaxTotalArmamentAmount;
			}
			static bool isReadyMemoca() {
				//メモカ
				return UserStatus.Instance.memocaList.TotalAmout < UserStatus.Instance.memocaList.MaxTotalAmount;
			}
			/// <summary>
			/// Both must be strictly below their max, so reaching either cap fails the check.
			/// </summary>
			static bool isReadyGE() {
				//ゴールド・エナジー
				return UserStatus.Instance.resource.Gold < UserStatus.Instance.resource.GoldMax &&
				       UserStatus.Instance.resource.Energy < UserStatus.Instance.resource.EnergyMax;
			}
			static int calcTotalCost(Chara data) {
				// A null character costs 0; otherwise all four slots are read directly.
				if (data == null) return 0;
				return data.WepLong.LvData.Cost + data.WepShort.LvData.Cost + data.ArmEquip.LvData.Cost + data.LegEquip.LvData.Cost;
			}
		}
	}
}
