/*
 * Holds an inspector-assigned skybox material and stage start cut object and returns them through
 * getters.
 */
using UnityEngine;

public class MapSetting : MonoBehaviour
{
	[SerializeField] private Material skyboxMaterial;
	[SerializeField] private GameObject stageStartCut;

	public Material GetSkyboxMaterial()
	{
		return this.skyboxMaterial;
	}

	public GameObject GetStageStartCutScene()
	{
		return this.stageStartCut;
	}
}
