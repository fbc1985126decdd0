/*
 * Tutorial markers and a caption, driven by numbers from a script. create loads the prefab
 * asynchronously, instantiates it, hides all markers and the caption, and hands it to the
 * callback. attention turns on one marker by index without hiding the others, and inattention
 * hides them all. The caption is shown only while text is enabled.
 */
using System;
using UniRx;
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// チュートリアルの注意表示（UI を指し示す印）と説明テキスト。スクリプトから操作される
	/// </summary>
	public class UIAttention : MonoBehaviourEx
	{
		/// <summary>
		/// 値はスクリプトの番号そのままで、attentions_ の添字になる
		/// </summary>
		public enum Type
		{
		}

		[SerializeField]
		GameObject[] attentions_ = new GameObject[0];

		[SerializeField]
		GameObject textRoot_ = null;

		[SerializeField]
		UI.UITextEx text_ = null;

		bool isActiveText_ = true;

		/// <summary>
		/// プレハブを読み込んで root（null ならゲーム画面）の下に作る
		/// </summary>
		public static void create( Action<UIAttention> onCreated, RectTransform root )
		{
			// onCreated runs later, when the load completes, so the instance is not available
			// right after create returns.
			SceneResources.loadAsync<GameObject>( "UIAttention" ).Subscribe( prefab => {
				var parent = root != null ? root : Game.Instance.rectTransform;
				var attention = Instantiate( prefab, parent, false ).GetComponent<UIAttention>();
				attention.inattention();
				attention.stopText();
				onCreated( attention );
			} );
		}

		public void attention( Type type )
		{
			int index = (int)type;
			// Out-of-range values, including negatives, are ignored instead of throwing.
			if ( 0 <= index && index < attentions_.Length ) {
				attentions_[index].SetActive( true );
			}
		}

		public void inattention()
		{
			foreach ( var obj in attentions_ ) {
				obj.SetActive( false );
			}
		}

		public void showText( string text )
		{
			text_.text = text;
			// While text is disabled the string is still stored but the root stays hidden.
			textRoot_.SetActive( isActiveText_ );
		}

		public void stopText()
		{
			textRoot_.SetActive( false );
		}

		/// <summary>
		/// false にすると以後テキストを出さない
		/// </summary>
		public void setActiveText( bool isActive )
		{
			isActiveText_ = isActive;
			if ( !isActive ) {
				stopText();
			}
		}
	}
}
