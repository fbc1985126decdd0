/*
 * Builds the final confirmation window for inheritance. It lists the chosen rarity-4 and rarity-3
 * materials by name, shows a message containing the base item name, and sizes the window to fit.
 * create counts the rarities and checks whether any material id is a key of the
 * Auto_Lock_ArmamentsTableAccessor table, then opens a simple window and passes those values to
 * setup through the body callback. When such a material is present, an extra toggle appears and
 * submit stays disabled until it is ticked. Submit passes this body to onSubmit, and close just
 * closes the window.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Pages.Frame.Laboratory.SubPages.Inheritance.InheritanceFinalWin
{
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Inheritance/InheritanceFinalWin/Body")]
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase 
	{
		const int CHAR_HIGHT = 46;
		const int R4_BLANK = 32;
		const int R3_BLANK = 37;
		const int EVENT_BLANK = 100;
		const float MESSAGE_RATIO = 0.75f;
		const float BODY_HIGHT = 200.5f;
		static int MES_HIGHT  = 93;
		
		[SerializeField] RectTransform window_ = null;
		[SerializeField] UITextEx messageR4_ = null;
		[SerializeField] UITextEx messageR3_ = null;
		[SerializeField] UITextEx message_ = null;
		[SerializeField] UIButtonEx submitButton_ = null;
		[SerializeField] UIButtonEx closeButton_ = null;
		[SerializeField] UIButtonEx realyInheritanceEventToggle_ = null;
		[SerializeField] GameObject realyInheritanceEventCheckMark_ = null;
		public static void create(string baseName,List<ElemInfo> elemInfoList, Action<Body> onSubmit)
		{
			var at = Singleton<Auto_Lock_ArmamentsTableAccessor>.Instance;
			var ct = Singleton<CatalogTableAccessor>.InstanceOrNull;
			// Rarity is read from the catalog by id, and each count covers only its exact rarity
			// value.
			var r4 = elemInfoList.Count( x=>(ct.get( x.id ).rarity == 4));
			var r3 = elemInfoList.Count( x=>(ct.get( x.id ).rarity == 3));
			var ef = elemInfoList.Count( x => at.HashKeys.Contains( x.id) ) > 0;
			// The window opens 661 wide, using setup's height formula without the event space;
			// setup then sets window_ height with EVENT_BLANK added when ef is true.
			Sub.UI.SimpleWindow.SimpleWindow.create(
				FramePageController.WindowRoot,
				"InheritanceFinalWindow",
				new Vector2(661F,(r4Hight(r4) + r3Hight(r3)+ MES_HIGHT)*MESSAGE_RATIO+BODY_HIGHT),//ここの変化で、メッセージの大きさが変る
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.fadeIn3,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.fadeOut3,
				_ => _.close(false)
				,false
				,false
				,body =>
				{
					var simpleWindow = body as Body;
					simpleWindow.setup(baseName,elemInfoList,r4,r3,ef,onSubmit);
				}
			);
		}

		/// <summary>
		/// A rarity block has height 0 when its count is 0; otherwise it is the padding plus one
		/// line per name plus one extra line. For example, r4 = 2 gives 32 + 46*3 = 170, and r3 = 1
		/// gives 37 + 46*2 = 129.
		/// </summary>
		static float r4Hight( int r4 )
		{
			return r4 <= 0 ? 0: R4_BLANK + CHAR_HIGHT * (r4 + 1);
		}
		static float r3Hight( int r3 )
		{
			return r3 <= 0 ? 0 : R3_BLANK + CHAR_HIGHT * ( r3 + 1 );
		}
		private void setup( string baseName , List<ElemInfo> elemInfoList, int r4 ,int r3 , bool ef, Action<Body> onSubmit)
		{
			// Worked example: r4 2, r3 1 and ef true give (170 + 129 + 93) * 0.75 + 100 + 200.5 =
			// 594.5.
			window_.sizeDelta = new Vector2(window_.sizeDelta.x, (r4Hight( r4 ) + r3Hight( r3 )+ MES_HIGHT)*MESSAGE_RATIO+ (!ef ? 0 : EVENT_BLANK) +BODY_HIGHT);
			// The list is copied before sorting, so the caller's order is left unchanged.
			var colA = new ElemInfo[elemInfoList.Count];
			elemInfoList.CopyTo( colA );
			var sortCol = colA.ToList();
			// Sorts by rarity, highest first. Indices 0..r4-1 are then read as the rarity-4 names
			// and r4..r4+r3-1 as the rarity-3 names, which holds when each entry's rarity matches
			// the catalog rarity counted in create.
			sortCol.Sort( (x,y) => (y.rarity - x.rarity) );

			var table = Singleton<CatalogTableAccessor>.InstanceOrNull;
			MessageTableAccessor mt = Singleton<MessageTableAccessor>.InstanceOrNull;
			// Each text box is sized to its block height, which is 0 when the block is empty.
			this.messageR4_.rectTransform.sizeDelta = new Vector2( this.messageR4_.rectTransform.sizeDelta.x , r4Hight( r4 ) );
			if( r4 > 0 )
			{
				var starMes = mt.getMessage( "P_LAB_MSG_RARITY4" );
				var mes = string.Empty;
				for( int i = 0; i < r4; i++ )
				{
					// Each name is the catalog entry's name key looked up in the message table,
					// one name per line.
					mes += mt.getMessage(table.get( sortCol[ i ].id ).getName()) + Environment.NewLine;
				}

				this.messageR4_.text = string.Format( mt.getMessage( "P_LAB_MSG_GEAR_FORMAT" ), starMes , mes );
			}
			else
			{
				this.messageR4_.text = string.Empty;
			}
			
			this.messageR3_.rectTransform.sizeDelta = new Vector2( this.messageR3_.rectTransform.sizeDelta.x, r3Hight( r3 ) );
			if( r3 > 0 )
			{
				var starMes = mt.getMessage( "P_LAB_MSG_RARITY3" );
				var mes = string.Empty;
				for( int i = 0; i < r3; i++ )
				{
					mes += mt.getMessage(table.get( sortCol[ r4 + i ].id ).getName()) + Environment.NewLine;
				}
				this.messageR3_.text = string.Format( mt.getMessage( "P_LAB_MSG_GEAR_FORMAT" ), starMes, mes );
			}
			else
			{
				this.messageR3_.text = string.Empty;
			}

			// The base name goes into the rare or the no-rare message format, depending on whether
			// any rarity-3 or rarity-4 material is listed.
			if( r3 > 0 || r4 > 0 )
			{
				this.message_.text = string.Format( mt.getMessage( "P_LAB_MSG_INHERITANCE_FINAL_MSG_FORMAT" ), baseName );
			}
			else
			{

				this.message_.text = string.Format( mt.getMessage( "P_LAB_MSG_INHERITANCE_FINAL_MSG_NORARE_FORMAT" ) , baseName );
			}

			this.realyInheritanceEventToggle_.gameObject.SetActive( ef );
			// With ef set, submit starts disabled and the check mark hidden, so the toggle must be
			// ticked before submitting.
			if( ef )
			{
				this.submitButton_.interactable = false;
				this.realyInheritanceEventCheckMark_.gameObject.SetActive( false );
			}

			// Listeners are added rather than replaced, so setup runs once per body, as create
			// arranges.
			this.submitButton_.onClick.AddListener( () => { onSubmit?.Invoke( this ); } );
			this.closeButton_.onClick.AddListener( () => { this.close( null , false); } );
			this.realyInheritanceEventToggle_.onClick.AddListener( () => 
			{
				// Each tap flips submit, and the check mark is shown exactly while submit is
				// enabled.
				this.submitButton_.interactable = !this.submitButton_.interactable;
				this.realyInheritanceEventCheckMark_.gameObject.SetActive( this.submitButton_.interactable );
			});
		}
	}
}
