/*
 * One row of a follow list, showing either a placeholder or a user's profile and stats. reset
 * stores the ElemInfo through the base class and redraws; refresh picks applyDummy or applyData,
 * then refreshMode shows the profile panel or the parameter panel according to the parent
 * ScrollHolder's mode. Icons are hidden by scaling them to zero rather than deactivating them, and
 * applyData scales them back to one.
 */
#region Namespaces
using static Extensions;

using TexClusterForImage;
using UI;
using UnityEngine;

using LayoutedHolder = Common.PageLayout.BaseHolders.Elem<Common.FollowWin.ElemInfo>;
using Holder = Sub.UI.FastScrollHolder.HolderBaseT<Common.FollowWin.ElemInfo>;
using Common.Helper;
using Common.AttrTextColor;
using Common.AttrIcon;

#endregion

namespace Common.FollowWin
{
	[AddComponentMenu("Common/FollowWin/Elem")]
	public sealed class Elem : LayoutedHolder
	{
		#region Editor members

		[SerializeField]
		UIImageEx				followIcon_			= null;
		[SerializeField]
		Sprite[]				followStateSprites_	= default(Sprite[]);
		[SerializeField]
		ImageWithTexCluster 	title_				= default(ImageWithTexCluster);
		[SerializeField]
		UITextEx				lastAccessLbl_		= default(UITextEx);
		[SerializeField]
		Core.UI.OutlineEx		lastAccessOutline_	= default(Core.UI.OutlineEx);
		[SerializeField]
		GameObject				msgIcon_			= default(GameObject);
		[SerializeField]
		UITextEx				lvLbl_				= default(UITextEx);
		[SerializeField]
		UITextEx 				nameLbl_ 			= default(UITextEx);
		[SerializeField]
		UITextEx				commentLbl_			= default(UITextEx);
		[SerializeField]
		AutoLineFeedForUITextEx	comLine_			= default (AutoLineFeedForUITextEx);

		[SerializeField]
		UITextEx 	hpLbl_ 		= default(UITextEx);
		[SerializeField]
		UITextEx 	lAtkLbl_ 	= default(UITextEx);
		[SerializeField]
		UITextEx 	lAtkAttrLbl_= default(UITextEx);
		[SerializeField]
		UITextEx 	sAtkLbl_ 	= default(UITextEx);
		[SerializeField]
		UITextEx 	sAtkAttrLbl_= default(UITextEx);
		[SerializeField]
		UITextEx 	defLbl_ 	= default(UITextEx);
		[SerializeField]
		UITextEx 	spdLbl_ 	= default(UITextEx);
		[SerializeField]
		AttrIcon.Handler		lAtkAttrIcon_ 	= default(AttrIcon.Handler);
		[SerializeField]
		AttrIcon.Handler		sAtkAttrIcon_ 	= default(AttrIcon.Handler);
		[SerializeField]
		AttrParam	param_		 	= default(AttrParam);


		[SerializeField]
		Color onlineColor_ = Color.white;
		[SerializeField]
		Color offlineColor_ = new Color32(203, 216, 226, 255);


		[SerializeField]
		RectTransform	profileParent_ 	= null;
		[SerializeField]
		RectTransform	paramParent_ 	= null;
		#endregion

		#region implemented abstract members of Elem

		public override void reset (Holder parent, ElemInfo elemInfo)
		{	
			base.reset (parent, elemInfo);
			refresh ();
		}

		/// <summary>
		/// title_ needs the texture manager before applyData can load a title image into it.
		/// </summary>
		public override void firstInitialize (Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, ManagerRoot texClusterManager)
		{
			base.firstInitialize (slidableDirection, texClusterManager);
			title_.setup (texClusterManager);
		}

		#endregion
		public void refreshMode()
		{
			// The parent holder must be a ScrollHolder; a mode other than Profile or Parameter
			// leaves both panels as they were.
			var parentHolder = ((ScrollHolder)Parent);
			switch (parentHolder.CurrentMode) {
			case ScrollHolder.Mode.Profile:
				profileParent_.gameObject.SetActive(true);
				paramParent_.gameObject.SetActive(false);
				break;
			case ScrollHolder.Mode.Parameter:
				profileParent_.gameObject.SetActive(false);
				paramParent_.gameObject.SetActive(true);
				break;
			}
		}
		public void refresh ()
		{
			if ( elemInfo_.isDummy )
			{
				applyDummy ();
			}
			else
			{		
				applyData ();
			}
			refreshMode ();
		}

		void applyDummy ()
		{
			// Scaling to zero hides the icon while its GameObject stays active and keeps its place
			// in the layout.
			catalogIcon_.rectTransform.localScale = Vector3.zero;
			lvLbl_.text = "lv.---";
			nameLbl_.text = "--------";
			commentLbl_.text = string.Empty;
			hpLbl_.text = "---";
			lAtkLbl_.text = "---";
			lAtkAttrLbl_.text = "---";
			// -1 is the same index applyData uses when a stat has no attribute.
			lAtkAttrIcon_.setIdx(-1);
			sAtkLbl_.text = "---";
			sAtkAttrLbl_.text = "---";
			sAtkAttrIcon_.setIdx(-1);
			defLbl_.text = "---";
			spdLbl_.text = "---";

			title_.rectTransform.localScale  = Vector3.zero;
			followIcon_.rectTransform.localScale = Vector3.zero;
			lastAccessLbl_.text = string.Empty;
		}

		void applyData ()
		{
			catalogIcon_.rectTransform.localScale  = Vector3.one;
			setVisibleImage(true);
			lvLbl_.text = elemInfo_.LvStr;
			nameLbl_.text = elemInfo_.Name;
			// The comment goes through comLine_ for line feeds, while applyDummy clears
			// commentLbl_ directly.
			comLine_.forceSetFormatedText (elemInfo_.Comment);
			hpLbl_.text = elemInfo_.HpStr;
			lAtkLbl_.text = elemInfo_.LongAtkStr;
			lAtkAttrLbl_.text = elemInfo_.LongAtkAttrStr;
			sAtkLbl_.text = elemInfo_.ShortAtkStr;
			sAtkAttrLbl_.text = elemInfo_.ShortAtkAttrStr;
			defLbl_.text = elemInfo_.DefStr;
			spdLbl_.text = elemInfo_.SpdStr;


			var lAtkValue = elemInfo_.CalcedCharaData.Attr.infoL;
			// A zero attribute value means no attribute: the icon index is -1 and the text is
			// white; otherwise the attribute index chooses both the icon and the text colour from
			// param_.
			if( lAtkValue.value == 0 )
			{
				lAtkAttrIcon_.setIdx( -1 );
				lAtkAttrLbl_.color = Color.white;
			}
			else
			{			
				lAtkAttrIcon_.setIdx(elemInfo_.CalcedCharaData.Attr.infoL.index);
				lAtkAttrLbl_.color = param_.getTextColor(elemInfo_.CalcedCharaData.Attr.infoL.index);
			}

			var sAtkValue = elemInfo_.CalcedCharaData.Attr.infoS;
			if( sAtkValue.value == 0 )
			{
				sAtkAttrIcon_.setIdx( -1 );
				sAtkAttrLbl_.color = Color.white;
			}
			else
			{
				sAtkAttrIcon_.setIdx(elemInfo_.CalcedCharaData.Attr.infoS.index);
				sAtkAttrLbl_.color = param_.getTextColor(elemInfo_.CalcedCharaData.Attr.infoS.index);
			}

			title_.rectTransform.localScale  = Vector3.one;
			title_.load(elemInfo_.TitleImgId, elemInfo_.TitleImgId);


			// The sprite is still set for None, so followStateSprites_ is indexed by the enum
			// value and needs one entry per FollowState, four in all.
			if (elemInfo_.StateFollow == ElemInfo.FollowState.None)
			{
				followIcon_.rectTransform.localScale = Vector2.zero; 
			}
			else
			{
				followIcon_.rectTransform.localScale = new Vector2(1, 1); 
			}
			followIcon_.sprite = followStateSprites_[(int)elemInfo_.StateFollow];

			// Only Online uses the online colour with the outline; all three offline states share
			// the offline colour with no outline.
			switch (elemInfo_.StateOnline) {
			case ElemInfo.OnlineState.Online:
					lastAccessLbl_.text = elemInfo_.LastAccessStr;
					lastAccessLbl_.color = onlineColor_;
					lastAccessOutline_.enabled = true;
					break;
			case ElemInfo.OnlineState.LastAtMinutes:
					lastAccessLbl_.text = elemInfo_.LastAccessStr;
					lastAccessLbl_.color = offlineColor_;
					lastAccessOutline_.enabled = false;
				break;
			case ElemInfo.OnlineState.LastAtHours:
					lastAccessLbl_.text = elemInfo_.LastAccessStr;
					lastAccessLbl_.color = offlineColor_;
					lastAccessOutline_.enabled = false;

				break;
			case ElemInfo.OnlineState.LastAtDays:
					lastAccessLbl_.text = elemInfo_.LastAccessStr;
					lastAccessLbl_.color = offlineColor_;
					lastAccessOutline_.enabled = false;

				break;
			}
			// The message icon appears only for mutual follows that have an unread message.
			msgIcon_.SetActive (elemInfo_.StateFollow == ElemInfo.FollowState.EachOther && elemInfo_.IsMsgUnread);
		}
	}
}
