/*
 * Keeps one reachable mixer controller and, at startup, copies the saved main and bubble volumes
 * from player preferences into the mixer's exposed parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerControl : MonoBehaviour {

	public static AudioMixerControl Instance;

	public AudioMixer audioMixer;

	void Awake()
	{
		if (Instance != null) 
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		// Each volume is applied only if a value was saved; otherwise the mixer keeps its own
		// setting.
		if (PlayerPrefs.HasKey (PlayerPrefKeys.PlayerPrefKey_MainVolume)) {
			audioMixer.SetFloat ("MasterVolume", PlayerPrefs.GetFloat (PlayerPrefKeys.PlayerPrefKey_MainVolume));
		};
		if (PlayerPrefs.HasKey (PlayerPrefKeys.PlayerPrefKey_BubbleVolume)) {
			audioMixer.SetFloat ("BubblesVolume", PlayerPrefs.GetFloat (PlayerPrefKeys.PlayerPrefKey_BubbleVolume));
		}
	}
}
