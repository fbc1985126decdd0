/*
 * Loads model prefabs by name from GUI buttons, instantiates each result and sets it up against
 * one shared loader manager. A removeAll button destroys every model added so far.
 */
namespace Sandbox.GfxTest
{
	using System;
	using System.Collections.Generic;
	using UniRx;
	using UnityEngine;

	public class AsyncModelLoadTest : MonoBehaviourEx
	{
		[SerializeField]
		private string[] modelAssetNameList_ = new string[1];

		private ModelTexAsyncLoader.Manager mtalMngr_ = new ModelTexAsyncLoader.Manager();
		private List<ModelTexAsyncLoader.Root> loadedModels_ = new List<ModelTexAsyncLoader.Root>();

		void OnGUI()
		{
			foreach( var src in this.modelAssetNameList_ )
			{
                if ( GUILayout.Button("addModel : " + src ) )
				{
					// The load is asynchronous, so several clicks start several loads. A model
					// whose load finishes after removeAll is still added.
					SceneResources.loadAsync<GameObject>(src)
					.Subscribe(r=> {
						var root = UnityEngine.Object.Instantiate(r).GetComponent<ModelTexAsyncLoader.Root>();
						// Passing false keeps the prefab's local transform under this object.
						root.transform.SetParent(this.transform, false);
						root.setup(this.mtalMngr_, a => {});
						this.loadedModels_.Add(root);
                    })
					;
				}
			}

			if ( GUILayout.Button("removeAll" ) )
			{
				foreach (var r in this.loadedModels_)
				{
					// DestroyImmediate removes the objects during this GUI pass, before the list
					// is cleared.
					UnityEngine.Object.DestroyImmediate(r.gameObject);
				}

				this.loadedModels_.Clear();
			}
		}
	}
}
