/*
 * Builds the fullscreen invite window for a battle lobby. show opens the window, and setup wires
 * the buttons and fills a scroll list from the invitee API. On submit, the user ids of the
 * selected rows are handed back to the caller. Each invitee becomes an ElemInfo whose display
 * strings are computed once in set, and an Elem row draws it, showing a profile pane or a
 * parameter pane according to the ScrollHolder's CurrentMode. Tapping a row flips its isSelected
 * flag, which Elem.update copies to the select icon every frame. The sort choice made in
 * SortWindow is stored in Body, shown on the sort label, and followed by a redraw of the visible
 * rows.
 */
using System.Linq;
using UniRx;

namespace Pages.Frame.BattleRoom.InviteWin
{
	[UnityEngine.AddComponentMenu("Pages/Frame/BattleRoom/InviteWin/Body")]
	public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, object>
	{
		/// <summary>
		/// Opens the window and returns its root frame. The setup lambda runs setup with the given
		/// lobby and callbacks, and the close lambda forwards to onClose only when one was given.
		/// </summary>
		public static Common.FullscreenWindow.RootFrame show(
			TexClusterForImage.ManagerRoot texMngr,
			int                            lobbyId,
			System.Action<long[]>          onSubmit=null,
			System.Action                  onClose =null)
		{
			return showCore(
				"InviteFullWindow",
				getMsg("P_QUESTTOP_MSG_MULTI_INVITE_TITLE"),
				null,
				(body,prm) => body.setup(texMngr,lobbyId,onSubmit),
				(body) => { if(onClose!=null) onClose(); },
				true
			);
		}
		/// <summary>
		/// Looks up localized text by message key through Configs; it supplies the title, the sort
		/// label parts and the empty-selection toast.
		/// </summary>
		private static string getMsg(string key) { return Configs.getMessageStr(key); }
		
		
		/// <summary>
		/// The lobby whose invitees loadList requests; it is set in setup before the first load.
		/// </summary>
		private int lobbyId_;
		
		/// <summary>
		/// Receives the selected user ids on submit; when it is null, submit only closes the
		/// window.
		/// </summary>
		private System.Action<long[]> onSubmit_;
		
		
		public enum SortType
		{
			Newer,
			Access,
			Level,
		}
		public enum SortOrder
		{
			Ascending,
			Descending,
		}
		
		[UnityEngine.SerializeField] private UI.UIButtonEx sortBtn_;
		[UnityEngine.SerializeField] private UI.UITextEx sortLbl_;
		/// <summary>
		/// Both start at their first enum members, Newer and Ascending, until applySort stores a
		/// choice from SortWindow.
		/// </summary>
		private         SortType  sortType_;
		private         SortOrder sortOrder_;
		private         string    followText_;
		private         string    followerText_;
		private         string    sortNewerText_;
		private         string    sortAccessText_;
		private         string    sortLvText_;
		private         string    ascendText_;
		private         string    descendText_;
		
		[UnityEngine.SerializeField] private Holder.ScrollHolder holder_;
		[UnityEngine.SerializeField] private UnityEngine.GameObject emptyList_;
		[UnityEngine.SerializeField] private UI.UIButtonEx submitBtn_;
		[UnityEngine.SerializeField] private UI.UIButtonEx modeChangeBtn_;
		/// <summary>
		/// Holds the running invitee request; assigning a new subscription disposes the previous
		/// one, so only the latest reply fills the list.
		/// </summary>
		private UniRx.SerialDisposable apiDisp_         = new UniRx.SerialDisposable();
		private TexClusterForImage.ManagerRoot texMngr_ = null;
		
		private void OnDestroy()
		{
			// Setting null disposes the current subscription, which cancels a pending request and
			// runs its Finally to close the loading effect.
			apiDisp_.Disposable = null;
		}
		
		/// <summary>
		/// Runs once after the window is created: it loads the label texts, hooks up every button,
		/// and starts the first list load.
		/// </summary>
		private void setup(
			TexClusterForImage.ManagerRoot texMngr,
			int                            lobbyId,
			System.Action<long[]>          onSubmit=null )
		{
			lobbyId_    =lobbyId;
			
			// These texts must be loaded before applySortButton below, which reads them to build
			// the label.
			sortNewerText_ =getMsg("FOLLOW_WINDOW_MSG_SORT_NEWER"           );
			sortAccessText_=getMsg("FOLLOW_WINDOW_MSG_SORT_ACCESS"          );
			sortLvText_    =getMsg("FOLLOW_WINDOW_MSG_SORT_LEVEL"           );
			ascendText_    =getMsg("P_QUESTTOP_MSG_MULTI_INVITE_SORT_PRE_ASC");
			descendText_   =getMsg("P_QUESTTOP_MSG_MULTI_INVITE_SORT_PRE_DESC");
			
			// No sort has been chosen yet, so the label shows the ascending prefix followed by the
			// newer text.
			applySortButton();
			// The sort window receives the current type and order, and calls applySort only when
			// the player presses decide there.
			sortBtn_.onClick.AddListener(() =>
				SortWindow.create(
					parent_.rectTransform.parent as UnityEngine.RectTransform,
					sortType_,sortOrder_,applySort
				)
			);
			
			texMngr_ =texMngr;
			onSubmit_=onSubmit;
			
			submitBtn_.onClick.AddListener(()=>{
				// Ids are collected in list order from every element whose isSelected flag a tap
				// has turned on.
				var idList=holder_.Elements.Where(i=>i.isSelected).Select(i=>i.userId).ToArray();
				// With nothing selected, a toast is shown and the window stays open.
				if(idList.Length==0)
				{
					Common.Toast.Root.show(
						Common.Toast.Mode.Normal,
						getMsg("TOAST_MSG_MULTI_INVITE_NOSELECT"),
						false
					);
					return;
				}
				
				// The callback runs before the window closes.
				if(onSubmit_!=null) onSubmit_(idList);
				Parent.close();
			});
			// Switches every visible row between the profile and parameter panes.
			modeChangeBtn_.onClick.AddListener(()=>holder_.changeMode());
			
			holder_.setup(
				texMngr,
				(info)=>{
					// Each tap toggles the row, so a second tap on the same row deselects it.
					info.isSelected=!info.isSelected;
				}
			);
			// Kept hidden until the reply tells whether the list is empty, so it does not show
			// during loading.
			emptyList_.SetActive(false);
			loadList();
		}
		
		/// <summary>
		/// Requests the invitees of lobbyId_ and replaces the list with the reply, showing a
		/// connecting effect while the request runs.
		/// </summary>
		private void loadList()
		{
			var hdl  =Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
			apiDisp_.Disposable=WebApi.Caller.api_matching_list_invitee(
				new System.Collections.Generic.Dictionary<string, object>() {
					{"lobby_id",lobbyId_},
				}
			).Finally(()=>hdl.Dispose()).Subscribe((r)=>{
				// The loading effect is closed on success, and by Finally when the request ends
				// otherwise or is cancelled, e.g. by OnDestroy.
				hdl.Dispose();
				
				// The empty-list marker appears only when the reply has zero invitees.
				var tf=(0==r.Result.Invitees.Count);
				emptyList_.SetActive(tf);
				
				// Old rows are removed before the reply is appended, so a repeated load replaces
				// the list rather than growing it; the view then returns to position 0.
				holder_.removeAll();
				holder_.setDataBack(r.Result.Invitees);
				holder_.resetViewPos(0f);
			});
		}
		
		
		/// <summary>
		/// Stores the choice from SortWindow, updates the label, and redraws the visible rows
		/// through holder_.refresh.
		/// </summary>
		private void applySort(SortType sortType,SortOrder sortOrder)
		{
			sortType_ =sortType;
			sortOrder_=sortOrder;
			applySortButton();
			holder_.refresh();
		}
		
		/// <summary>
		/// Builds the label as the order prefix followed by the type text; for example, Descending
		/// with Level gives descendText_ followed by sortLvText_.
		/// </summary>
		private void applySortButton()
		{
			string typeStr="";
			switch(sortType_)
			{
				case SortType.Newer : typeStr=sortNewerText_;  break;
				case SortType.Access: typeStr=sortAccessText_; break;
				case SortType.Level : typeStr=sortLvText_;     break;
			}
			string orderStr="";
			switch(sortOrder_)
			{
				case SortOrder.Ascending : orderStr=ascendText_; break;
				case SortOrder.Descending: orderStr=descendText_; break;
			}
			sortLbl_.text=orderStr+typeStr;
		}
	}
}

namespace Pages.Frame.BattleRoom.InviteWin.Holder
{
	/// <summary>
	/// One invitee row. It draws an ElemInfo either as a dashed placeholder or from its data, and
	/// shows the pane picked by the parent ScrollHolder's mode.
	/// </summary>
	[UnityEngine.AddComponentMenu("Pages/Frame/BattleRoom/InviteWin/Body/Holder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[UnityEngine.SerializeField] private UI.UIImageEx followIcon_;
		/// <summary>
		/// Indexed by the FollowState value, so it needs one sprite for each enum member, None
		/// included.
		/// </summary>
		[UnityEngine.SerializeField] private UnityEngine.Sprite[] followStateSprites_;
		[UnityEngine.SerializeField] private TexClusterForImage.ImageWithTexCluster title_;
		[UnityEngine.SerializeField] private UI.UITextEx lastAccessLbl_;
		[UnityEngine.SerializeField] private Core.UI.OutlineEx lastAccessOutline_;
		[UnityEngine.SerializeField] private UnityEngine.Color onlineColor_=new UnityEngine.Color(1f,1f,1f,1f);
		[UnityEngine.SerializeField] private UnityEngine.Color offlineColor_=new UnityEngine.Color(
			203f/255f,216f/255f,226f/255f,1f
		);
		
		[UnityEngine.SerializeField] private UI.UITextEx lvLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx nameLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx commentLbl_;
		[UnityEngine.SerializeField] private UI.AutoLineFeedForUITextEx comLine_;
		
		[UnityEngine.SerializeField] private UI.UITextEx hpLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx lAtkLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx lAtkAttrLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx sAtkLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx sAtkAttrLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx defLbl_;
		[UnityEngine.SerializeField] private UI.UITextEx spdLbl_;
		[UnityEngine.SerializeField] private Common.AttrIcon.Handler lAtkAttrIcon_;
		[UnityEngine.SerializeField] private Common.AttrIcon.Handler sAtkAttrIcon_;
		[UnityEngine.SerializeField] private Common.AttrTextColor.AttrParam param_;
		
		[UnityEngine.SerializeField] private UnityEngine.RectTransform profileParent_;
		[UnityEngine.SerializeField] private UnityEngine.RectTransform paramParent_;
		
		[UnityEngine.SerializeField] private UnityEngine.GameObject selectIcon_;
		
		/// <summary>
		/// Runs whenever the row is given an ElemInfo, so a reused row fully redraws its data and
		/// the current mode.
		/// </summary>
		public override void reset(
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent,ElemInfo elemInfo
		)
		{
			base.reset(parent,elemInfo);
			refresh();
		}
		
		/// <summary>
		/// The title image is bound to the texture manager here, before applyData ever calls load
		/// on it.
		/// </summary>
		public override void firstInitialize(
			Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection,
			TexClusterForImage.ManagerRoot                     texClusterManager
		)
		{
			base.firstInitialize(slidableDirection,texClusterManager);
			
			title_.setup(texClusterManager);
		}
		
		/// <summary>
		/// Reads the mode from the parent, which must be a ScrollHolder. It is called through
		/// refresh on reset, and by ScrollHolder.changeMode.
		/// </summary>
		public void refreshMode()
		{
			var pr=(ScrollHolder)Parent;
			switch(pr.CurrentMode)
			{
				case ScrollHolder.Mode.Profile:
				{
					profileParent_.gameObject.SetActive(true);
					paramParent_  .gameObject.SetActive(false);
				}break;
				case ScrollHolder.Mode.Parameter:
				{
					profileParent_.gameObject.SetActive(false);
					paramParent_  .gameObject.SetActive(true);
				}break;
			}
		}
		
		public void refresh()
		{
			if(elemInfo_.isDummy) applyDummy();
			else                  applyData();
			
			refreshMode();
		}
		
		/// <summary>
		/// Selection is synced every frame rather than at tap time, so toggling isSelected in the
		/// tap handler is enough to update the icon.
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			if(elemInfo_!=null) selectIcon_.SetActive(elemInfo_.isSelected);
		}
		
		/// <summary>
		/// A placeholder row hides its images by scaling them to zero, fills the texts with dashes,
		/// and gives both attribute icons index -1.
		/// </summary>
		private void applyDummy()
		{
			catalogIcon_.rectTransform.localScale=UnityEngine.Vector3.zero;
			lvLbl_.text=      "lv.---";
			nameLbl_.text=    "--------";
			commentLbl_.text=  string.Empty; 
			hpLbl_.text=      "---";
			lAtkLbl_.text=    "---";
			lAtkAttrLbl_.text="---";
			lAtkAttrIcon_.setIdx(-1);
			sAtkLbl_.text=    "---";
			sAtkAttrLbl_.text="---";
			sAtkAttrIcon_.setIdx(-1);
			defLbl_.text=     "---";
			spdLbl_.text=     "---";
			
			title_.rectTransform.localScale=UnityEngine.Vector3.zero;
			followIcon_.rectTransform.localScale=UnityEngine.Vector3.zero;
			lastAccessLbl_.text=string.Empty;
		}
		/// <summary>
		/// Scales back up the images that applyDummy shrank, then writes the strings that
		/// ElemInfo.set already formatted.
		/// </summary>
		private void applyData()
		{
			catalogIcon_.rectTransform.localScale=UnityEngine.Vector3.one;
			setVisibleImage(true);
			
			lvLbl_.text=elemInfo_.lvStr;
			nameLbl_.text=elemInfo_.name;
			
			// The comment is written through comLine_ rather than assigned to commentLbl_
			// directly.
			comLine_.forceSetFormatedText(elemInfo_.comment);
			
			hpLbl_.text      =elemInfo_.hpStr;
			lAtkLbl_.text    =elemInfo_.longAtkStr;
			lAtkAttrLbl_.text=elemInfo_.longAtlAttrStr;
			sAtkLbl_.text    =elemInfo_.shortAtkStr;
			sAtkAttrLbl_.text=elemInfo_.shortAtkAttrStr;
			defLbl_.text     =elemInfo_.defStr;
			spdLbl_.text     =elemInfo_.spdStr;

			//属性アイコン操作
			if( elemInfo_.calcedCharaData.Attr.infoL.value == 0 )
			{
				// An attribute value of 0 means none: the icon gets -1 and the label turns white.
				// Otherwise, the icon and the text color both follow the attribute index.
				lAtkAttrIcon_.setIdx(-1);
				lAtkAttrLbl_.color = UnityEngine.Color.white;
			}
			else
			{
				lAtkAttrIcon_.setIdx( elemInfo_.calcedCharaData.Attr.infoL.index );
				lAtkAttrLbl_.color = this.param_.getTextColor( elemInfo_.calcedCharaData.Attr.infoL.index );
			}

			// The short-range attribute follows the same rule as the long-range one above.
			if( elemInfo_.calcedCharaData.Attr.infoS.value == 0 )
			{
				sAtkAttrIcon_.setIdx(-1);
				sAtkAttrLbl_.color = UnityEngine.Color.white;
			}
			else
			{
				sAtkAttrIcon_.setIdx( elemInfo_.calcedCharaData.Attr.infoS.index );
				sAtkAttrLbl_.color = this.param_.getTextColor( elemInfo_.calcedCharaData.Attr.infoS.index );
			}

			title_.rectTransform.localScale=UnityEngine.Vector3.one;
			title_.load(elemInfo_.titleImgId,elemInfo_.titleImgId);
			
			// For None, the follow icon is scaled to zero, but the sprite below is still assigned
			// for every state.
			if(elemInfo_.followState==ElemInfo.FollowState.None)
			{
				followIcon_.rectTransform.localScale=UnityEngine.Vector2.zero;
			}
			else
			{
				followIcon_.rectTransform.localScale=new UnityEngine.Vector2(1f,1f);
			}
			followIcon_.sprite=followStateSprites_[(int)elemInfo_.followState];
			
			// Only Online uses onlineColor_ with the outline on. The three offline states share
			// offlineColor_ with no outline and differ only in the text that ElemInfo.set built.
			switch(elemInfo_.onlineState)
			{
				case ElemInfo.OnlineState.Online:
					lastAccessLbl_.text=elemInfo_.lastAccessStr;
					lastAccessLbl_.color=onlineColor_;
					lastAccessOutline_.enabled=true;
				break;
				case ElemInfo.OnlineState.LastAtMinutes:
					lastAccessLbl_.text=elemInfo_.lastAccessStr;
					lastAccessLbl_.color=offlineColor_;
					lastAccessOutline_.enabled=false;
				break;
				case ElemInfo.OnlineState.LastAtHours:
					lastAccessLbl_.text=elemInfo_.lastAccessStr;
					lastAccessLbl_.color=offlineColor_;
					lastAccessOutline_.enabled=false;
				break;
				case ElemInfo.OnlineState.LastAtDays:
					lastAccessLbl_.text=elemInfo_.lastAccessStr;
					lastAccessLbl_.color=offlineColor_;
					lastAccessOutline_.enabled=false;
				break;
			}
		}
	}
}

namespace Pages.Frame.BattleRoom.InviteWin.Holder
{
	/// <summary>
	/// Row data for one invitee. The parameterless constructor makes a dummy placeholder, and set
	/// fills every display string once from a server user record.
	/// </summary>
	public class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public enum FollowState
		{
			None,
			ToFollow,
			Followed,
			EachOther,
		}
		public enum OnlineState
		{
			Online,
			LastAtMinutes,
			LastAtHours,
			LastAtDays,
		}
		
		public bool                           isDummy;
		public long                           userId;
		public uint                           cId;
		public UserData.Chara                 charaData;
		public Common.Helper.CalcCharacterParameter calcedCharaData;
		public int                            level;
		public string                         lvStr;
		public string                         name;
		public string                         comment;
		public string                         titleId;
		public string                         titleImgId;
		public FollowState                    followState;
		public FollowState                    localFollowState;
		
		public OnlineState                    onlineState;
		public bool                           isOnline;
		public long                           lastAccessAt;
		public System.TimeSpan                lastAccess;
		public string                         lastAccessStr;
		
		public string                         hpStr;
		public string                         longAtkStr;
		public string                         longAtlAttrStr;
		public string                         shortAtkStr;
		public string                         shortAtkAttrStr;
		public string                         defStr;
		public string                         spdStr;
		
		/// <summary>
		/// Dummy entries are drawn as dashes by Elem.applyDummy.
		/// </summary>
		public ElemInfo() : base()
		{
			isDummy=true;
		}
		public ElemInfo(WebApi.Decoder.CommonOtherUserType user)
		{
			set(user);
		}
		
		public override uint CatId { get { return cId; } }
		public override UserData.Chara CharaData4IconOV { get { return charaData; } }
		
		private static string onlineStr_g;
		private static string lastAtMinutesStr_g;
		private static string lastAtHoursStr_g;
		private static string lastAtDaysStr_g;
		/// <summary>
		/// The status formats are read once for the type and shared by every instance.
		/// </summary>
		static ElemInfo()
		{
			var mTableAcsr=Singleton<MessageTableAccessor>.Instance;
			onlineStr_g        =mTableAcsr.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_ONLINE");
			lastAtMinutesStr_g =mTableAcsr.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_OFFLINE_MINUTES");
			lastAtHoursStr_g   =mTableAcsr.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_OFFLINE_HOURS");
			lastAtDaysStr_g    =mTableAcsr.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_OFFLINE_DAYS");
		}
		/// <summary>
		/// Converts one server user into display fields. isDummy is cleared first so that Elem
		/// draws real data.
		/// </summary>
		public void set(WebApi.Decoder.CommonOtherUserType user)
		{
			isDummy=false;
			
			userId=user.Profile.UserId;
			cId=StrId.cnv(user.Unit.UnitId);
			charaData=new UserData.Chara(user.Unit,user.Weapons,user.Equipments);
			calcedCharaData=new Common.Helper.CalcCharacterParameter(charaData);
			
			level=(int)user.Profile.Level;
			// For example, level 25 gives "lv25".
			lvStr=string.Format("lv{0}",level);
			
			name     =user.Profile.Name;
			comment  =user.Profile.Comment;
			// The server follow status is cast by its number, so its values must match the
			// FollowState order None, ToFollow, Followed, EachOther.
			followState=(FollowState)(int)user.Profile.FollowStatus;
			localFollowState=followState;
			
			//称号
			var titleAcsr_=Singleton<Title_BaseTableAccessor>.Instance;
			titleId   =user.Profile.TitleId;
			titleImgId=titleAcsr_.getImage(titleId);
			
			//オンライン
			isOnline=user.Profile.IsOnline;
			lastAccessAt=user.Profile.LastAccessAt;
			// The offline time is the server's current time minus lastAccessAt, in seconds.
			var now=Timer.ServerClock.CurrentUTS;
			lastAccess=System.TimeSpan.FromSeconds(now - lastAccessAt);
			// Online wins regardless of the access time. Otherwise the largest unit of at least
			// one is used: 90000 s is 1 day 1 hour, giving the days text with 1; 5400 s gives
			// hours with 1; 600 s gives minutes with 10. Days is 0 in the hours branch and Hours
			// is 0 in the minutes branch, so these component values equal the totals. A negative
			// difference falls through to the minutes branch.
			if(isOnline               )
			{
				onlineState=OnlineState.Online;
				lastAccessStr=onlineStr_g;
			}
			else if(lastAccess.Days>=1)
			{
				onlineState=OnlineState.LastAtDays;
				lastAccessStr=string.Format(lastAtDaysStr_g,lastAccess.Days);
			}
			else if(lastAccess.Hours>=1)
			{
				onlineState=OnlineState.LastAtHours;
				lastAccessStr=string.Format(lastAtHoursStr_g,lastAccess.Hours);
			}
			else
			{
				onlineState=OnlineState.LastAtMinutes;
				lastAccessStr=string.Format(lastAtMinutesStr_g,lastAccess.Minutes);
			}
			
			//パラメータ
			hpStr      =calcedCharaData.Hp.Total. ToString();
			longAtkStr =calcedCharaData.LAtk.Total.ToString();
			// An attribute value of 0 shows as "---", matching the white label that Elem.applyData
			// picks for the same case.
			longAtlAttrStr=calcedCharaData.Attr.infoL.value==0? "---" : calcedCharaData.Attr.infoL.value.ToString();
			shortAtkStr=calcedCharaData.SAtk.Total.ToString();
			shortAtkAttrStr=calcedCharaData.Attr.infoS.value==0? "---" : calcedCharaData.Attr.infoS.value.ToString();
			defStr     =calcedCharaData.Def.Total.ToString();
			spdStr     =calcedCharaData.Spd.Total.ToString();
		}
	}
}

namespace Pages.Frame.BattleRoom.InviteWin.Holder
{
	/// <summary>
	/// Vertical list of Elem rows. It owns the display mode shared by all rows and turns server
	/// users into ElemInfo entries.
	/// </summary>
	[UnityEngine.AddComponentMenu("Pages/Frame/BattleRoom/InviteWin/Body/Holder/ScrollHolder")]
	public sealed class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		public enum Mode
		{
			Profile,
			Parameter,
		}

		[UnityEngine.SerializeField] private Elem elemPrefab_;
		public Mode CurrentMode { get; private set; }
		public override bool LinkSel2CatIcon { get { return false; } }
		public void setup(
			TexClusterForImage.ManagerRoot  texManager,
			System.Action<ElemInfo>         onTapped)
		{
			// Every setup starts in Profile mode.
			CurrentMode=Mode.Profile;
			setupCore(
				texManager,
				elemPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,1f,-1f,
				1,
				0f,999f,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null,null,
				onTapped,
				null,null
			);
		}
		
		public void setDataBack(System.Collections.Generic.IList<WebApi.Decoder.CommonOtherUserType> otherUsers)
		{
			foreach(var user in otherUsers)
			{
				var info=new ElemInfo(user);
				pushBack(info);
			}
		}
		/// <summary>
		/// Pushes from the last item backwards so the batch keeps its order at the front: for
		/// [A,B,C] it pushes C, then B, then A, leaving A,B,C ahead of the old entries.
		/// </summary>
		public void setDataFront(System.Collections.Generic.IList<WebApi.Decoder.CommonOtherUserType> otherUsers)
		{
			for(int i=otherUsers.Count-1;i>=0;--i)
			{
				var info=new ElemInfo(otherUsers[i]);
				pushFront(info);
			}
		}
		public void setDataBack(System.Collections.Generic.IList<ElemInfo> elemInfoes)
		{
			foreach(var info in elemInfoes) pushBack(info);
		}
		public void setDataFront(System.Collections.Generic.IList<ElemInfo> elemInfoes)
		{
			for(int i=elemInfoes.Count-1;i>=0;--i) pushFront(elemInfoes[i]);
		}
		
		/// <summary>
		/// Toggles the shared mode and redraws only the shown rows; rows brought in later pick up
		/// the mode through Elem.reset.
		/// </summary>
		public void changeMode()
		{
			switch(CurrentMode)
			{
				case Mode.Profile  : CurrentMode=Mode.Parameter; break;
				case Mode.Parameter: CurrentMode=Mode.Profile;   break;
			}
			
			// Walks from the first shown element along NextElem and stops at the first one that is
			// not visible.
			for(var d=currentShowElem_;d!=null;d=d.NextElem)
			{
				if(!d.IsVisible) break;
				
				((Elem)d.GameObject).refreshMode();
			}
		}
		
		/// <summary>
		/// Redraws each visible row from its ElemInfo; Body.applySort calls it after storing a new
		/// sort choice.
		/// </summary>
		public void refresh()
		{
			for(var d=currentShowElem_;d!=null;d=d.NextElem)
			{
				if(!d.IsVisible) break;
				
				((Elem)d.GameObject).refresh();
			}
		}
	}
}
