/*
 * Holds one environment's light value, a fog colour that SetFog turns on for the whole scene, and
 * its materials.
 */
using UnityEngine;

public class Enviroment : MonoBehaviour
{
	public float lightValue = 1;
	[SerializeField] private Color _fogColor;
	[SerializeField] private Material[] _materials;

	public void SetFog()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = _fogColor;
	}

	public Material[] GetEnvMaterials()
	{
		return _materials;
	}
}
