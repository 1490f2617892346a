/*
 * Applies one ambient colour and linear fog from 100 to 500 units to RenderSettings on Awake and
 * again after each scene load, because a loaded scene brings its own render settings.
 */
using UnityEngine;


public class LightManager : MonoBehaviour {
	public Color ambientLightColor = Colorx.Hex("C2C2C2");

	void Awake() {
		RenderSettings.ambientLight = ambientLightColor;
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		
		RenderSettings.fogColor = Colorx.Hex("6E787F");
		RenderSettings.fogStartDistance = 100;
		RenderSettings.fogEndDistance = 500;
	}
	void OnLevelWasLoaded() {
		RenderSettings.ambientLight = ambientLightColor;
		
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		
		RenderSettings.fogColor = Colorx.Hex("6E787F");
		RenderSettings.fogStartDistance = 100;
		RenderSettings.fogEndDistance = 500;
	}
}
