/*
 * Loads one building prefab and places two instances, the second mirrored on X by a negative
 * scale, so the normal and mirrored models can be compared.
 */
namespace Sandbox.BugModelTest
{
	public class BugModelTest : UnityEngine.MonoBehaviour
	{
		private void Start()
		{
			var prefab = SceneResources.load<UnityEngine.GameObject>("bld0_001_00");
			var model0 = UnityEngine.Object.Instantiate(prefab);
			model0.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
			var model1 = UnityEngine.Object.Instantiate(prefab);
			model1.transform.localScale = new UnityEngine.Vector3(-1.0f, 1.0f, 1.0f);
		}

		private void Update()
		{
		}
	}
}
