/*
 * Fills the attached Text once at Start with the message for singleId_ offline or multiId_ online.
 * If no Battle exists at Start, the text is left as it is, since Start does not run again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleUI
{
	[RequireComponent( typeof( Text ) )]
	public class UITextAutoMsgLoaderBattle : MonoBehaviour
	{
		//***************************************
		[SerializeField]
		private string singleId_ = string.Empty;
		[SerializeField]
		private string multiId_ = string.Empty;
		//***************************************

		//***************************************
		private Text text_ = null;
		private bool isInitialized_ = false;
		//***************************************

		//--------------------------------
		private void Awake()
		{
			this.text_ = GetComponent<Text>();
		}

		private void Start()
		{
			if( this.isInitialized_ == true || Battle.Instance == null ) return;

			this.isInitialized_ = true;

			this.text_.text = Configs.getMessageStr( ! Battle.Instance.IsOnlineMode ? this.singleId_ : this.multiId_ );
		}
		//--------------------------------
	}
}
