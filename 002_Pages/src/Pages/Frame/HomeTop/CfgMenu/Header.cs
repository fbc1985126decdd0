/*
 * Fills the home configuration menu's profile header from UserStatus and the master tables, then
 * wires each edit button to its dialog or request. setup must run once with the page and texture
 * manager before any button works: it reads the current user data, sets up labels, gauges and
 * icons, and registers listeners whose closures share the captured UserStatus and table accessors.
 * Name and comment edits update UserStatus and the label only when the reply has status 0 and
 * carries a profile. A title change applies whatever reply arrives. The support character change
 * is sent without waiting and applied locally at once.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using System.Collections.Generic;
using TexClusterForImage;
using Gauge = Pages.Frame.StageResult.SubPages.Gauge;

namespace Pages.Frame.HomeTop.CfgMenu
{	
	[AddComponentMenu("Pages/Frame/HomeTop/CfgMenu/Header")]
	public sealed class Header :
		MonoBehaviourEx
	{
		[SerializeField]
		private UI.NumericText.Root pidLbl_ = null;

		[SerializeField]
		private Common.CatalogIcon.AutoHandler plIcon_ = null;
		
		[SerializeField]
		private UI.UITextEx nameLbl_ = null;
		
		[SerializeField]
		private UI.UITextEx commenLbl_ = null;
		
		[SerializeField]
		private UI.AutoLineFeedForUITextEx comLine_ = null;

		[SerializeField]
		private UI.NumericText.CountUpFx playerLvLbl_ = null;

		[SerializeField]
		private Gauge playerExpLbl_ = null;
		
		[SerializeField]
		private UI.NumericText.CountUpFx multiLvLbl_ = null;

		[SerializeField]
		private Gauge multiExpLbl_ = null;

		[SerializeField]
		private ImageWithTexCluster plTitleImg_ = null;

		[SerializeField]
		private UI.UIFlipButton cngCharaBtn_ = null;
		
		[SerializeField]
		private UI.UIFlipButton plNameBtn_ = null;
		
		[SerializeField]
		private UI.UIFlipButton plCmntBtn_ = null;
		
		[SerializeField]
		private UI.UIFlipButton plTitleBtn_ = null;

		[SerializeField]
		private UI.UIButtonEx idCopyBtn_ = null;

		[SerializeField]
		private UI.UIButtonEx birthdayBtn_ = null;
		
		[SerializeField]
		private UI.UITextEx totalLoginCnt_ = null;

		/// <summary>
		/// Reads the UserStatus snapshot once. After that, the labels change only through the
		/// handlers below.
		/// </summary>
		public void setup(MainPage parent, ManagerRoot texMngr)
		{
	    	UserStatus us = UserStatus.Instance;
			Chara_BaseTableAccessor chTbl = Singleton<Chara_BaseTableAccessor> .Instance;
	    	MessageTableAccessor msgTbl = Singleton<MessageTableAccessor> .Instance;
			User_LevelTableAccessor lvTbl = Singleton<User_LevelTableAccessor>.Instance;
			User_Multi_LevelTableAccessor mlvTbl = Singleton<User_Multi_LevelTableAccessor> .Instance;

			idCopyBtn_.onClick.AddListener(() => {
				// D10 zero-pads the numeric user code to ten digits, so 12345 is copied as
				// "0000012345".
				Native.CopyToClipboard(us.userData.UserCode.ToString("D10"));
				Common.Toast.Root.show(Common.Toast.Mode.Normal, msgTbl.getMessage("TOAST_MSG_CLIPBOAD_COPY"), false);
			});

			// プレイヤーステータス
			var pLvLine = lvTbl.get(us.userData.Level);
			var mLvLine = mlvTbl.get(us.userData.MultiLevel);
			playerLvLbl_.setTargetValue(pLvLine.lv, true);
			playerExpLbl_.setup(us.userData.Exp, pLvLine.nextExp);
			multiLvLbl_.setTargetValue(mLvLine.lv, true);
			multiExpLbl_.setup(us.userData.MultiExp, mLvLine.nextExp);

			// プレイヤー情報
			pidLbl_.setValue(us.userData.UserCode);
			nameLbl_.text = us.userData.Name;
			plNameBtn_.onClick.AddListener(() => {
				TextEntry.Body
					.create(TextEntry.Body.Mode.Name, us.userData.Name, (text) => {
						// Only the emptiness check uses the trimmed copy. Whitespace-only input
						// such as "   " is rejected with a dialog, while accepted input is sent as
						// entered, surrounding spaces included.
						Game.gcCollect();
						string text_trim = text.Trim();
						if (string.IsNullOrEmpty(text_trim)) {
							// Dialogs are parented to this header's grandparent RectTransform.
							Sub.UI.SimpleWindow.SimpleDialog.createOk(
								((RectTransform)rectTransform.parent.parent)
							,	string.Empty
							,	msgTbl.getMessage("SYSTEM_MSG_EMPTY_CHANGE_NAME")
							,	(_) => true
							);
						} else {
							// The loading effect is disposed at the end of the reply handler for
							// both success and error status.
							var ldHdl = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
							WebApi.Caller
							.api_user_set_name(
								new Dictionary<string, object>{
									{"new_name", text}
								}
							)
							.Subscribe((WebApi.Decoder.Api.User.SetName res) => {
								// Status 0 counts as success. The label shows the name the server
								// returns in Profile, not the typed text. A success without a
								// profile leaves both UserStatus and the label unchanged.
								if (res.Result.Status == 0) {
									if (res.Result.Profile != null) {
										us.userData.setName(res.Result.Profile.Name);
										nameLbl_.text = res.Result.Profile.Name;
									}
								} else {
									Sub.UI.SimpleWindow.SimpleDialog.createOk(
										((RectTransform)rectTransform.parent.parent)
									,	string.Empty
									,	msgTbl.getMessage("SYSTEM_MSG_ERROR_CHANGE_NAME")
									,	(_) => true
									);
								}
								ldHdl.Dispose();
							});
						}
					});
			});

			comLine_.forceSetFormatedText(us.userData.Comment);
			plCmntBtn_.onClick.AddListener(() => {
				TextEntry.Body
					.create(TextEntry.Body.Mode.Comment, us.userData.Comment, (text_) => {
						var ldHdl = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
						// Line breaks are removed before sending, so a multi-line entry is stored
						// as one line.
						string text = StringUtil.removeLineBreak(text_);
						WebApi.Caller
						.api_user_set_comment(
							new Dictionary<string, object>{
								{"new_comment", text}
							}
						)
						.Subscribe((WebApi.Decoder.Api.User.SetComment res) => {
							if (res.Result.Status == 0) {
								if (res.Result.Profile != null) {
									us.userData.setComment(res.Result.Profile.Comment);
									comLine_.forceSetFormatedText(res.Result.Profile.Comment);
								}
							} else {
								Sub.UI.SimpleWindow.SimpleDialog.createOk(
									((RectTransform)rectTransform.parent.parent)
								,	string.Empty
								,	msgTbl.getMessage("SYSTEM_MSG_ERROR_CHANGE_COMMENT")
								,	(_) => true
								);
							}
							ldHdl.Dispose();
						});
					});
			});

			// Re-reads the first unit of rental party 0 on each call, so it returns whatever
			// character holds that slot at call time.
			Func<UserData.Chara> getChara = () => {
				return us.partySetting
					.getParty(UserData.PlayerParty.Mode.Rental, 0)
					.Units[0]
					.Character;
			};
			plIcon_.setup(texMngr);
			plIcon_.load(getChara());
			cngCharaBtn_.onClick.AddListener(() => {
				UserData.Unit unit = us.partySetting.getParty(UserData.PlayerParty.Mode.Rental, 0).Units[0];
				// Records the slot's character id and level before the selection window opens, for
				// comparison in the second callback.
				uint preUid = unit.Character.Id;
				short preLv = unit.Character.LvData.Lv;

				Common.SelectCatWin.Body.show(
					texMngr
				,	Common.SelectCatWin.Body.ListType.Character
				,	(r) => {
						// 送る
						WebApi.Caller
							.api_party_modify( new Dictionary<string, object>{
								{"party_type", "rental"},
								{"party_number", 0},
								{"slots", new Dictionary<string, object>[]{
									new Dictionary<string, object>{
										{"unit_id", chTbl.getKeyFromHash(r)}
									}
								}}
							})
							.Subscribe();

						// 反映する
						UserData.Unit fnlUnit = us.partySetting.getParty(UserData.PlayerParty.Mode.Rental, 0).Units[0];
						// r serves both as the hash for the table key lookup and as the key into
						// us.characterList.
						fnlUnit.reset(us.characterList[r], false);

						// キャラアイコン更新
						plIcon_.load(fnlUnit.Character);
					}
				,	() => {
						// In this second callback the icon is reloaded only when the slot still
						// holds the same character id at a different level. A different id, or an
						// unchanged level, leaves the icon as it is.
						Game.gcCollect();
						UserData.Unit u = us.partySetting.getParty(UserData.PlayerParty.Mode.Rental, 0).Units[0];
						if (preUid == u.Character.Id) {
							if (preLv != u.Character.LvData.Lv) {
								plIcon_.load(u.Character);
							}
						}
					}
				,	getChara()
				);
			});

			plTitleImg_.setup(texMngr);
			loadTitleIcon(us.userData.Title);
			// loadTitleIcon is passed as the window's changeTitle callback, so previewing a title
			// in its detail view swaps this header's image before anything is submitted.
			plTitleBtn_.onClick.AddListener(() => {
				Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Body.create(
					texMngr, (uint id) =>{
						Game.gcCollect();
						// A request is sent only when the chosen id differs from the stored title.
						// The reply updates UserStatus and the icon without checking a status,
						// then disposes the loading effect and the subscription.
						if(us.userData.Title != id) {
							var loading = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
							IDisposable handle = null;

							// The request carries the table key found from the id's hash, while
							// UserStatus keeps the id itself.
							handle = WebApi.Caller.api_user_set_title(
								new Dictionary<string, object>{
									{ "title_id", Singleton<Title_BaseTableAccessor>.Instance.getKeyFromHash(id)}
								}
							)	.Subscribe((WebApi.Decoder.Api.User.SetTitle a) => {
									us.userData.setTitle(id);
									loadTitleIcon(id);
									loading?.Dispose();
									loading = null;
									handle?.Dispose();
									handle = null;
								});
						}
					}
				,	loadTitleIcon
				);
			});

        	// ログイン日数
			totalLoginCnt_.text = string.Format(msgTbl.getMessage("P_CFG_MSG_MENU_TOTAL_LOGIN_CNT"), parent.HomeInfo.TotalLoginDays);

			// 誕生日
			DateTimeOffset date = UserStatus.Instance.userData.getFreeBirthday();
			// date is captured by the listener and reassigned after each saved edit, so the input
			// window opens on the last saved month and day.
			birthdayBtn_.setLabel(string.Format(msgTbl.getMessage("P_CFG_MSG_MENU_BIRTHDAY"), date.Month, date.Day));
			birthdayBtn_.onClick.AddListener(() => {
				Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayConfirmWindow.Body.create(
					(RectTransform)this.rectTransform.parent.parent,
					() => {
						Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayInputWindow.Body.create(date.Month, date.Day, (b,m,d) => {
							if (b == true) {
								// Only month and day come from the input. The year is a fixed
								// constant.
								UserStatus.Instance.userData.setFreeBirthday(2020, m, d);
								date = UserStatus.Instance.userData.getFreeBirthday();
								birthdayBtn_.setLabel(string.Format(msgTbl.getMessage("P_CFG_MSG_MENU_BIRTHDAY"), m, d));
								Common.Toast.Root.show(Common.Toast.Mode.Normal, msgTbl.getMessage("P_CFG_MSG_MENU_BIRTH_INPUT_WIN_SUBMIT_TOAST"), false);
							}
						}, (RectTransform)this.rectTransform.parent.parent);

					}
				);
			});
		}

		/// <summary>
		/// The table's image name is passed as both arguments of the load.
		/// </summary>
		public void loadTitleIcon(uint titleId) {
			Title_BaseTableAccessor tbl = Singleton<Title_BaseTableAccessor> .Instance;
			string ab = tbl.getImage(titleId);
			plTitleImg_.load(ab, ab);
		}
	}
}
