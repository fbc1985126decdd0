/*
 * Hosts a bingo icon Body instantiated from prefab_ at Start in play mode. setIcon can run before
 * Start: the table and position are stored and applied once the body exists. In the editor outside
 * play mode, Update sizes this rect to the prefab and collapses its anchors to anchorMin.
 */
namespace Pages.Frame.HomeTop.BingoWin.BingoIcon
{
  using System.Diagnostics;
  using UnityEngine;

  [ExecuteInEditMode, AddComponentMenu("Pages/Frame/HomeTop/BingoWin/BingoWindow/BingoIcon")]
  public class Handler : MonoBehaviourEx
  {
		[SerializeField]
		private Body prefab_;
		Body body_;

		int pos_;
		Bingo_Card_MissionTableAccessor bcmt_;

		public void setIcon( Bingo_Card_MissionTableAccessor bcmt, int pos )
		{
			pos_ = pos;
			bcmt_ = bcmt;

			if( body_ == null ) return;
			body_.setPosIcon( bcmt_, pos_ );
		}

		void Start()
		{
			if( Application.isPlaying == false ) return;
			if( prefab_ == null ) {
				Diagnostics.Error.warn( "prefab_ is null", null );
				return;
			}

			body_ = Instantiate( prefab_, rectTransform, false );

			body_.setPosIcon (bcmt_, pos_);

		}

		[Conditional( "UNITY_EDITOR" )]
		void Update()
		{
			if( Application.isPlaying ) return;
			rectTransform.sizeDelta = prefab_.rectTransform.sizeDelta;
			rectTransform.anchorMax = rectTransform.anchorMin;
		}

		void OnDestroy()
		{
			body_ = null;
			bcmt_ = null;
		}
	}
}
