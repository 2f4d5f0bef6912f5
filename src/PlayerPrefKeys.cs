/*
 * Holds the names of the PlayerPrefs keys that scripts such as GameController read. Each property
 * returns a fixed string, so renaming one leaves values saved under the old name unread.
 */
using UnityEngine;

public class PlayerPrefKeys : MonoBehaviour {
	public static string PlayerPrefKey_MainVolume { get { return "_playerPrefKey_MainVolume"; } }
	public static string PlayerPrefKey_MainVolumeMute { get { return "_playerPrefKey_MainVolumeMute"; } }
	public static string PlayerPrefKey_BubbleVolume { get { return "_playerPrefKey_BubbleVolume"; } }
	public static string PlayerPrefKey_BubbleVolumeMute { get { return "_playerPrefKey_BubbleVolumeMute"; } }
	public static string PlayerPrefKey_Vibrator { get { return "_playerPrefKey_Vibrator"; } }
	/// <summary>
	/// GameController reads this key, the quality level and screen sleep in Awake.
	/// </summary>
	public static string PlayerPrefKey_NumberOfFish { get { return "_playerPrefKey_NumberOfFish"; } }
	public static string PlayerPrefKey_QualityLevel { get { return "_playerPrefKey_QualityLevel"; } }
	public static string PlayerPrefKey_DisableScreenSleep { get { return "_playerPrefKey_DisableScreenSleep"; } }
	public static string PlayerPrefKey_HasBootedBefore { get { return "_playerPrefKey_HasBootedBefore"; } }
}
