/*
 * Creates a child Text named Name on the first setup, sized to this handler's rect at that moment,
 * and writes catalog names into it. Later setup calls only replace the stored texture manager.
 */
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;

namespace Common.CatalogName
{
	/// <summary>
	/// カタログアイテムの名前。setup で自身の下に名前の本体を作り、setName でカタログ ID の名前を出す。
	/// </summary>
	[AddComponentMenu("Common/CatalogName/Handler")]
	public class Handler : MonoBehaviourEx
	{
		private ManagerRoot texMngr_;
		private Text body_;

		public bool IsInitialized { get { return body_ != null; } }
		public RectTransform BodyRectTransform { get { return body_.rectTransform; } }
		/// <summary>枠 (このハンドラ) の大きさ</summary>
		public Vector2 Size { get { return rectTransform.rect.size; } }

		public void setup(ManagerRoot texMngr)
		{
			texMngr_ = texMngr;
			if (body_ != null) return;
			var go = new GameObject("Name", typeof(RectTransform));
			go.transform.SetParent(rectTransform, false);
			body_ = go.AddComponent<Text>();
			body_.rectTransform.sizeDelta = Size;
		}

		/// <summary>0 は名前を消す</summary>
		public void setName(uint catId)
		{
			// Needs setup first. Any non-zero ID is looked up in the catalog table for its name.
			body_.text = catId == 0 ? string.Empty : CatalogTableAccessor.Instance.get(catId).getName();
		}

		public string getName()
		{
			return body_.text;
		}

		public void setScale(float scale)
		{
			// Z stays 1, so only the on-screen size changes.
			body_.rectTransform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
