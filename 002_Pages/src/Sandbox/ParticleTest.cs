/*
 * Start loads the "Tap_particle" prefab through SceneResources, instantiates it, parents its
 * ParticleSystemEx under this object keeping local transform values, and starts playback once.
 */
using Fx;
using UnityEngine;
using UI;
using Sound;

namespace Sandbox
{
	/// <summary>
	/// パーティクルテスト.
	/// </summary>
	public class ParticleTest : MonoBehaviour
	{
        private ParticleSystemEx particle_ = null;

        // Use this for initialization
        void Start ()
		{
            GameObject particlePrefab = SceneResources.load<GameObject>("Tap_particle");
            GameObject obj = (GameObject)GameObject.Instantiate(particlePrefab);
            particle_ = obj.GetComponent<ParticleSystemEx>();
            particle_.transform.SetParent(this.transform, false);
            particle_.play();
        }
	}
}
