using UniRx;
using UnityEngine;

namespace TexClusterForImage
{
	public sealed partial class ManagerRoot
	{
		partial void loadTextureCore(string texName, string abName, ref IObservable<Texture2D> ret)
		{
			ret = SceneResources.loadAsync<Texture2D>(abName, texName);
		}
	}
}
