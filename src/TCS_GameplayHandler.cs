using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Managing the gameplay scenes.
/// </summary>
public class TCS_GameplayHandler : MonoBehaviour {

	/// Types of the game's mode, as selected in the Main Menu.
	public enum GameType { freeRoamMode, highwayMode, arenaMode }
	internal GameType _gameType;

	/// Ways a game ends.
	public enum GameOverState { GameOver, OutOfBattery, Win }

	//		Singleton of this script for easy access to this script from others.
	private static TCS_GameplayHandler _Instance;
	public static TCS_GameplayHandler Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<TCS_GameplayHandler>();
			}

			return _Instance;
		}
	}

	internal bool gameStarted = false;

	/// The transform to spawn the player vehicle on.
	public Transform spawnTransform;

	void Awake () {
		// Mapped as the Main Menu's SelectMode maps it; other indices stay freeRoamMode.
		switch (PlayerPrefs.GetInt ("ModeIndex")) {
		case 1:
			_gameType = GameType.highwayMode;
			break;
		case 2:
			_gameType = GameType.arenaMode;
			break;
		}
	}

	void Start () {
		// Spawning the vehicle selected in the Main Menu.
		Instantiate (TCS_PlayerVehicles.Instance.vehicles [PlayerPrefs.GetInt ("SelectedVehicleIndex")].vehicle, spawnTransform.position, spawnTransform.rotation);
		gameStarted = true;
	}

	// Ending the game and going back to the Main Menu; the player banks its coins when it is unloaded.
	public void GameOver (GameOverState state) {
		gameStarted = false;
		Debug.Log ("Game over: " + state.ToString ());
		SceneManager.LoadScene ("MainMenu");
	}

}
