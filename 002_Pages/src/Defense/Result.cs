using UnityEngine;
using UI.NumericText;

namespace Defense
{
	/// <summary>
	/// ・リザルト
	/// </summary>
	public class Result : MonoBehaviour
	{
		/// <summary>
		/// スコア
		/// </summary>
		[SerializeField]
		private UI.NumericText.Root uiScore_;

		/// <summary>
		/// ハイスコア
		/// </summary>
		[SerializeField]
		private UI.NumericText.Root uiHighScore_;

		/// <summary>
		/// ハイスコア更新メッセージ
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text message_;

		/// <summary>
		/// Use this for initialization
		/// </summary>
		void Start ()
		{
		}
	
		/// <summary>
		/// Update is called once per frame
		/// </summary>
		void Update ()
		{
		}

		/// <summary>
		/// Reads the score for the current mode. The message shows only if a high score was beaten
		/// since the last setup or init.
		/// </summary>
		public void setup()
		{
			ScoreManager sm = Defense.Instance.ScoreMan;
			uiScore_.setValue(sm.Score);
			uiHighScore_.setValue(sm.HighScore);
			message_.gameObject.SetActive(sm.isUpdateHighScore);
		}
	}
}
