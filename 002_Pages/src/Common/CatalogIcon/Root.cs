/*
 * Builds a catalog item icon at runtime under a parent rect: an image drawn through a texture
 * cluster manager, an amount label and a selection frame, each stretched to fill. load picks the
 * sprite from a catalog id or from a sprite name and records the amount. update shows the amount
 * only when it is not negative and the image has finished loading. forceRelease clears the id and
 * amount and hides the label.
 */
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;

namespace Common.CatalogIcon
{
	/// <summary>
	/// カタログアイテムのアイコン。画像は ManagerRoot から借り、個数を添えて表示する。
	/// 無効 (isValid = false) は暗く、選択中 (isSelected) は枠を出す。表示の更新は update で行う。
	/// </summary>
	[AddComponentMenu("Common/CatalogIcon/Root")]
	public class Root : MonoBehaviourEx
	{
		/// <summary>
		/// Applied to the image colour while isValid is false; setting it true restores white.
		/// </summary>
		static readonly Color InvalidColor = new Color(0.4f, 0.4f, 0.4f, 1f);

		[SerializeField] private ImageWithTexCluster image_ = null;
		[SerializeField] private Text amountLbl_ = null;
		[SerializeField] private GameObject selectedFrame_ = null;

		/// <summary>
		/// Any negative amount keeps the label hidden; -1 is the value the loads and forceRelease
		/// use.
		/// </summary>
		private long amount_ = -1;
		private bool isValid_ = true;

		public uint CatId { get; private set; }
		public ImageWithTexCluster Image { get { return image_; } }

		public bool isValid
		{
			get { return isValid_; }
			set { isValid_ = value; image_.RawImage.color = value ? Color.white : InvalidColor; }
		}

		public bool isSelected
		{
			get { return selectedFrame_.activeSelf; }
			set { selectedFrame_.SetActive(value); }
		}

		/// <summary>parent いっぱいに広がるアイコンを作る</summary>
		public static Root create(ManagerRoot texMngr, RectTransform parent)
		{
			// The component is added at runtime, so its serialized fields stay null until they are
			// assigned here.
			var root = newChild("CatalogIcon", parent).gameObject.AddComponent<Root>();
			var img = newChild("Image", root.rectTransform);
			img.gameObject.AddComponent<RawImage>();
			root.image_ = img.gameObject.AddComponent<ImageWithTexCluster>();
			root.image_.setup(texMngr);
			root.amountLbl_ = newChild("Amount", root.rectTransform).gameObject.AddComponent<Text>();
			root.amountLbl_.alignment = TextAnchor.LowerRight;
			root.selectedFrame_ = newChild("Selected", root.rectTransform).gameObject;
			root.selectedFrame_.SetActive(false);
			root.amountLbl_.gameObject.SetActive(false);
			return root;
		}

		static RectTransform newChild(string name, RectTransform parent)
		{
			var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
			rt.SetParent(parent, false);
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			// Anchors spanning 0 to 1 with a zero sizeDelta make the child cover its parent's rect
			// exactly.
			rt.sizeDelta = Vector2.zero;
			return rt;
		}

		/// <summary>カタログ ID のアイコン。0 は何も表示しない</summary>
		public void load(uint catId)
		{
			load(catId, -1);
		}

		/// <summary>amount が負なら個数を出さない</summary>
		public void load(uint catId, long amount)
		{
			CatId = catId;
			amount_ = amount;
			amountLbl_.gameObject.SetActive(false);
			if (catId == 0)
			{
				image_.forceRelease();
				return;
			}
			// The catalog entry's icon string is passed as both the sprite name and the bundle
			// name.
			var icon = CatalogTableAccessor.Instance.get(catId).icon;
			image_.load(icon, icon);
		}

		public void load(string spriteName, string abName)
		{
			CatId = 0;
			amount_ = -1;
			amountLbl_.gameObject.SetActive(false);
			image_.load(spriteName, abName);
		}

		/// <summary>画像が読み終わってから個数を出す</summary>
		public void update(float dt)
		{
			// For example, an amount of 3 with the image complete shows "×3", while an image still
			// loading or an amount of -1 hides the label.
			var show = 0 <= amount_ && image_.CurrentState == ManagerRoot.HandlerState.Complete;
			if (show) amountLbl_.text = "×" + amount_;
			if (amountLbl_.gameObject.activeSelf != show) amountLbl_.gameObject.SetActive(show);
		}

		public void release()
		{
			image_.release();
		}

		public void forceRelease()
		{
			CatId = 0;
			amount_ = -1;
			image_.forceRelease();
			amountLbl_.gameObject.SetActive(false);
		}
	}
}
