/*
 * Renders player names into one shared texture. Each load call adds a name and a callback to a
 * static Root, which is created on first use. The Root places a holder object under the battle
 * object, creates a 128×40 texture and loads the renderer prefab asynchronously. When that
 * instance's Start runs, it writes the names into its labels and renders its camera once into a
 * temporary render texture. It copies the result into a Texture2D and gives each callback that
 * texture with a UV rect for its band, then destroys its own object.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using Fx;

namespace BattleUI.UnitIcons {
public class BtnReserveOnlineNameRenderer : MonoBehaviourEx
{
	#region SerializeField
	[SerializeField] UI.UITextEx[] labels_ = null;
	[SerializeField] Camera camera_ = null;
	#endregion
	
	static Root root_g;

	public static void load(string name, System.Action<Texture2D, Rect> onComplete)
	{
		if (null == root_g) root_g = new Root();
		
		root_g.loadInfos.Add(new LoadInfo(name, onComplete));
	}

	void Start()
	{
		int i = 0;
		// Names beyond labels_.Length get no label. If there are fewer names than labels, the
		// extra labels keep their current text.
		for (; i < labels_.Length; ++i) {
			if (root_g.loadInfos.Count <= i) break;
			
			labels_[i].text = root_g.loadInfos[i].name;
		}
		
		// The render target size follows the Root texture, which is 128×40 when the Root is first
		// built.
		var renderTexture = RenderTexture.GetTemporary(root_g.tex.width, root_g.tex.height, 0);
		var buf = RenderTexture.active;
		// The previous active target is saved and restored after the copy, so other rendering is
		// not left pointing at this texture.
		RenderTexture.active = renderTexture;
		camera_.targetTexture = renderTexture;
		
		camera_.Render();
		
		// From here on, root_g.tex is the rendered copy that the callbacks receive and that the
		// dispose step destroys.
		root_g.tex = Statics.convertTexture2DFromRenderTexture(renderTexture, false);
		
		RenderTexture.active = buf;
		RenderTexture.ReleaseTemporary(renderTexture);
		renderTexture = null;
		
		for (i = 0; i < labels_.Length; ++i) {
			if (root_g.loadInfos.Count <= i) break;
			
			// Each label gets a band of the texture. With 4 labels, label 1 gets a rect starting
			// at y 0.25 with height 0.25.
			root_g.loadInfos[i].onComplete(root_g.tex, new Rect(0, (float)i/labels_.Length, 1, 1.0f/labels_.Length));
		}
		
		DestroyImmediate(this.gameObject, false);
		RegularGarbageCollector.unloadResources();
		
		return ;
	}
	
	class LoadInfo
	{
		public readonly string name;
		public readonly System.Action<Texture2D, Rect> onComplete;
		
		public LoadInfo(string name, System.Action<Texture2D, Rect> onComplete)
		{
			this.name = name;
			this.onComplete = onComplete;
		}
	}
	
	class Root
	{
		public GameObject go;
		public Texture2D tex;
		public readonly List<LoadInfo> loadInfos = new List<LoadInfo>();
		public BtnReserveOnlineNameRenderer body;
		
		public Root()
		{
			go = new GameObject("UIReserveOnlineNameRenderer_Root");
			go.transform.SetParent(Battle.Instance.transform, false);
			
			tex = new Texture2D(128, 40, TextureFormat.RGBA32, false);
			var bodyLoader = SceneResources.loadAsync<GameObject>("BtlUI_RsvMP_NameRenderer")
			.Subscribe(r=>{
				body = (Instantiate(r, go.transform, false) as GameObject).GetComponent<BtnReserveOnlineNameRenderer>();
			});
			
			// The dispose action runs when the holder object is destroyed. It cancels a prefab
			// load that is still pending, destroys the texture and clears root_g, so the next load
			// builds a new Root.
			Observable.Create<Unit>(_=>{
				return Disposable.Create(()=>{
					bodyLoader.Dispose();
					
					if (null != tex) DestroyImmediate(tex);
					go = null;
					tex = null;
					body = null;
					root_g = null;
				});
			}).TakeUntilDestroy(go).Subscribe();
		}
	}
}
}
