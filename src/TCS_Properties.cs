using UnityEngine;

/// <summary>
/// Containing all TCS Properties.
/// </summary>
[System.Serializable]
public class TCS_Properties : ScriptableObject{

	//		Singleton of this script for easy access to this script from others.
	public static TCS_Properties instance;
	public static TCS_Properties Instance{

		get{

			// Loaded from a Resources asset named "TCS_Properties"; null if absent.
			if (instance == null)
				instance = Resources.Load ("TCS_Properties") as TCS_Properties;

			return instance;

		}

	}

	public bool _1MMoneyForTesting = false;

	[Header("Soundtracks")]
	// Playlist for Main Menu.
	public AudioClip[] mainMenuClips;

	// Playlists for gameplay. Set clips by game mode.
	public AudioClip[] gameplayClipsFreeRoam;
	public AudioClip[] gameplayClipsHighway;

	[Header("Sound FX")]
	// Buttons audio clip.
	public AudioClip buttonClickAudioClip;

	// Sound effects for gameplay.
	public AudioClip nearMissAudioClip;
	public AudioClip labelSlideAudioClip;
	public AudioClip earnedCoin;
	public AudioClip energyBuzz;
	public AudioClip lowBattery;

	[Header("Other")]
	public string trafficCarsLayer;

	[Header("Unity Ads (Be sure your Unity Ads is enabled in your services. Window --> Services.)")]
	public bool useUnityAdsForContinueTheGame = false;
	public bool useUnityAdsForFreeCoins = false;

	/// <summary>
	/// In km/h, matching the speed computed in the player handler.
	/// </summary>
	public float minimumSpeedForOverSpeed = 60;
	/// <summary>
	/// Applied to Time.timeScale when the main menu starts.
	/// </summary>
	public float timeScale = 1.2f;

	public int freeCoinsAmount = 1000;
	public float coolDownTimeForSecondAd = 60f;

}
