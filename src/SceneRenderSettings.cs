/*
 * Snapshots Unity's global RenderSettings into serializable fields and writes them back, so a
 * lighting, fog and skybox setup can be stored with other data and reapplied later. InitFromScene
 * reads the values from the active render settings. ApplyToScene assigns them back to the same
 * global settings.
 */
using UnityEngine;

using System;

[Serializable]
public class SceneRenderSettings
{

	public Color ambientLight;

	public float flareFadeSpeed;

	public float flareStrength;

	public bool fog;

	public Color fogColor;

	public float fogDensity;

	public float fogEndDistance;

	public FogMode fogMode;

	public float fogStartDistance;

	public float haloStrength;
	public Material skybox;


	public void InitFromScene()
	{

		ambientLight = RenderSettings.ambientLight;

		flareStrength = RenderSettings.flareStrength;

		fog = RenderSettings.fog;

		fogColor = RenderSettings.fogColor;

		fogDensity = RenderSettings.fogDensity;

		fogEndDistance = RenderSettings.fogEndDistance;

		fogMode = RenderSettings. fogMode;

		fogStartDistance = RenderSettings.fogStartDistance;

		haloStrength = RenderSettings.haloStrength;

		skybox = RenderSettings.skybox;

	}



	/// <summary>
	/// Every field overwrites the global value, including ones left at their defaults. For example,
	/// a null skybox removes the scene's skybox.
	/// </summary>
	public void ApplyToScene()
	{

		RenderSettings.ambientLight = ambientLight;

		RenderSettings.flareStrength = flareStrength;


		RenderSettings.fog = fog;

		RenderSettings.fogColor = fogColor;

		RenderSettings.fogDensity = fogDensity;

		RenderSettings.fogEndDistance = fogEndDistance;

		RenderSettings.fogMode = fogMode;

		RenderSettings.fogStartDistance = fogStartDistance;

		RenderSettings.haloStrength = haloStrength;


		RenderSettings.skybox = skybox;
	}
   
}
