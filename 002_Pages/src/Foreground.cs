/*
 * Front-most UI layer registered as a service. Awake publishes it through ServiceLocator, hands
 * its faders to the transition fade and tips helpers, sets up the loading effect under the given
 * parent or under itself, and caches the Canvas, its world camera and two layer masks.
 * setCameraEnable then switches which camera draws the foreground. With the canvas camera off, the
 * UI camera also renders the UIForeground layer and becomes the canvas camera. With it on, the UI
 * camera renders only UI and the canvas goes back to its own camera. Awake must run first, because
 * setCameraEnable relies on these caches.
 */
using UnityEngine;
using Common.UniversalFader;

public class Foreground : MonoBehaviourEx
{
	#region Instance
	static public Foreground Instance { get { return ServiceLocator<Foreground>.InstanceOrNull; } }	
	#endregion

	[SerializeField]
	private UniversalFader universalFader_;

	[SerializeField]
	private UniversalFader tips_;

	[SerializeField]
	private GameObject loadingEffectParent_;  // LoadingEffectのトランスフォームの親（非指定でこのオブジェクトの子供になる）

	[SerializeField]
	private UI.UIImageEx conceal_;

	[SerializeField]
	private RectTransform frontmostWindowRoot_;

	public UniversalFader UniversalFader { get { return universalFader_; } }
	public RectTransform FrontWindowRoot { get { return frontmostWindowRoot_; } }

	[SerializeField]
	private RectTransform safeAreaRect_;

	[SerializeField]
	private GameObject movieRoot_;
	public GameObject MovieRoot{ get { return movieRoot_; }}

	public void setConcealActive(bool active)
	{
		conceal_.gameObject.SetActive(active);
	}

	private Camera camera_;

	/// <summary> カメラの有効/無効を設定 </summary>
	public void setCameraEnable(bool flag)
	{
		// A missing canvas or camera, or a call that matches the current state, changes nothing.
		if (camera_ == null || camera_.gameObject == null || camera_.enabled == flag) { return; }	// 変更は無しなので、何もしない
		camera_.enabled = flag;

		Camera uiCam = Game.Instance.UICamera;
		if (flag == false) {
			uiCam.cullingMask = layerMaskCache_.uiAndFUI;	// UIForgroundも描画
			canvas_.worldCamera = uiCam;
		} else {
			uiCam.cullingMask = layerMaskCache_.onlyUI;	// UIForgroundは描画しない
			canvas_.worldCamera = camera_; // 射影方法を考慮する必要がある場合は、ここをコメントアウトすること
		}
	}

	void Awake()
	{
		ServiceLocator<Foreground>.set(this);

		TransitionFade.Instance.setup(universalFader_);
		Common.UniversalFader.Tips.Instance.setup(tips_);
		// This uses Unity's overloaded null check on a UnityEngine.Object field. An unassigned serialized reference
		// may not be a real C# null.
		Common.LoadingEffect.setup(loadingEffectParent_ != null ? loadingEffectParent_ : gameObject);   // loadingEffect_がnullでなければloadingEffect_、nullならgameObject

		canvas_ = GetComponent<Canvas>();
		camera_ = canvas_ != null ? canvas_.worldCamera : null;

		layerMaskCache_ = new LayerMaskCache();
	}

	void Start()
	{
		universalFader_.UniversalFadeCtrl.setFullScreen();
	}

	private class LayerMaskCache
	{
		public int onlyUI;
		public int uiAndFUI;
		public LayerMaskCache()
		{
			onlyUI = LayerMask.GetMask("UI");
			uiAndFUI = LayerMask.GetMask("UI", "UIForeground");
		}
	}
	private LayerMaskCache layerMaskCache_;
	private Canvas canvas_;
}
