/*
 * Keeps a single scene instance that scales six lights by one shared BrightnessScale. Start
 * records each light's inspector intensity as its default, and UpdateLightBrightness recomputes
 * every intensity from those defaults.
 */
using UnityEngine;

public class Lighting : MonoBehaviour
{
	public static Lighting Instance
	{
		get;
		private set;
	}

	public Light MainLight;
	public Light FillLight;
	public Light HairLight;
	public Light AquaMainLight;
	public Light AquaFillLight;
	public Light AquaHairLight;

	public float BrightnessScale = 1.0f;

	private float _defaultMainLightIntensity;
	private float _defaultFillLightIntensity;
	private float _defaultHairLightIntensity;
	private float _defaultAquaMainLightIntensity;
	private float _defaultAquaFillLightIntensity;
	private float _defaultAquaHairLightIntensity;

	// Use this for initialization
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		Instance = this;
	}

	void Start ()
	{
		_defaultMainLightIntensity = MainLight.intensity;
		_defaultFillLightIntensity = FillLight.intensity;
		_defaultHairLightIntensity = HairLight.intensity;
		_defaultAquaMainLightIntensity = AquaMainLight.intensity;
		_defaultAquaFillLightIntensity = AquaFillLight.intensity;
		_defaultAquaHairLightIntensity = AquaHairLight.intensity;

		UpdateLightBrightness();
	}

	/// <summary>
	/// Scaling the stored defaults rather than the current intensities keeps repeated calls from
	/// compounding: a default of 2 with BrightnessScale 0.5 gives 1 on every call. Call it after
	/// changing BrightnessScale, once Start has recorded the defaults.
	/// </summary>
	public void UpdateLightBrightness()
	{
		MainLight.intensity = _defaultMainLightIntensity * BrightnessScale;
		FillLight.intensity = _defaultFillLightIntensity * BrightnessScale;
		HairLight.intensity = _defaultHairLightIntensity * BrightnessScale;
		AquaMainLight.intensity = _defaultAquaMainLightIntensity * BrightnessScale;
		AquaFillLight.intensity = _defaultAquaFillLightIntensity * BrightnessScale;
		AquaHairLight.intensity = _defaultAquaHairLightIntensity * BrightnessScale;
	}
}
