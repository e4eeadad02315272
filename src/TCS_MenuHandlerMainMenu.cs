using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Managing the Main Menu scene.
/// </summary>
public class TCS_MenuHandlerMainMenu : MonoBehaviour {

	/// Types of the game's mode for Main Menu. 
	public enum GameType { freeRoamMode, highwayMode, arenaMode }
	/// <summary>
	/// Set only by SelectMode; until a mode is chosen it stays freeRoamMode, so SpawnCar applies no
	/// arena or highway restriction.
	/// </summary>
	private GameType _gameType;

	//		Singleton of this script for easy access to this script from others.
	private static TCS_MenuHandlerMainMenu _Instance;
	/// <summary>
	/// Looks the scene up once and caches it; returns null if no instance exists in the loaded
	/// scene.
	/// </summary>
	public static TCS_MenuHandlerMainMenu Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<TCS_MenuHandlerMainMenu>();
			}

			return _Instance;
		}
	}

	[Header ("UI Texts")]
	public Text coinsText;
	public Text priceText;
	public Text coinsText2;

	[Header("UI Menus")]
	// Parents of each menu page. 
	public GameObject backgroundMenu;
	public GameObject entranceMenu;
	public GameObject optionsMenu;
	public GameObject graphicsMenu;
	public GameObject gameTypeMenu;
	public GameObject selectVehicleMenu;
	public GameObject showroom;
	public GameObject freeRideStagesMenu;
	public GameObject parkingStagesMenu;
	public GameObject getCoinsMenu;
	public GameObject loadingMenu;
	public GameObject Bar;

	[Header("UI Buttons")]
	public GameObject selectButton;
	public GameObject cantSelectThisVehicle;
	public GameObject buyThisVehicle;

	[Header("UI Bools")]
	public bool optionsMenuOn;
	public bool graphicsMenuOn;
	public bool showroomMenuOn;
	public bool soundsOn;

	[Header("UI Sprites")]
	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;

	/// Showroom camera for Showroom Menu. 
	public GameObject showroomCamera;
	/// The transform to spawn player vehicles on Showroom. 
	public Transform spawnTransform;
	/// The selected vehicle index.
	internal int vehicleIndex = 0;
	/// Spawned player vehicles.
	List<GameObject> spawnedPlayerVehicles = new List<GameObject>();

	// Getting player coins.
	public int playerCoins{
		get{
			return PlayerPrefs.GetInt("PlayerCoins");
		}
	}

	void Start () {
		Time.timeScale = TCS_Properties.Instance.timeScale;

		Application.targetFrameRate = 50;

		showroomCamera.SetActive (false);

		// Defaults to 0 when nothing was saved; must stay below the vehicle count or SpawnCar
		// indexes out of range.
		vehicleIndex = PlayerPrefs.GetInt ("SelectedVehicleIndex");

        // Sets the player coins for first time.
        if (!PlayerPrefs.HasKey("PlayerCoins"))
        {
            // Seeds the starting balance only on first launch; later runs keep whatever was saved.
            PlayerPrefs.SetInt("PlayerCoins", 50000);
        }

        // PlayerVolume 0 means sound on and 1 means off, so the missing key is stored as 0 (on).
        if (!PlayerPrefs.HasKey ("PlayerVolume")) {
			PlayerPrefs.SetInt ("PlayerVolume", 0);
			soundsOn = true;
		} else {
			if (PlayerPrefs.GetInt ("PlayerVolume") == 0) {
				AudioListener.volume = 1f;
				soundSprite.sprite = soundsONSprite;
				soundsOn = true;
			} else {
				AudioListener.volume = 0f;
				soundSprite.sprite = soundsOFFSprite;
				soundsOn = false;
			}
		}

		// One instance per vehicle is spawned up front and kept inactive; list order matches
		// vehicles, so vehicleIndex addresses both.
		for (int i = 0; i < TCS_PlayerVehicles.Instance.vehicles.Length; i++) {
			GameObject spawnedVehicle = Instantiate (TCS_PlayerVehicles.Instance.vehicles [i].vehicle, spawnTransform.position, spawnTransform.rotation);
			// Showroom copies must not drive; DontRequireReceiver avoids an error on prefabs
			// without that handler.
			spawnedVehicle.SendMessage ("DisableController", SendMessageOptions.DontRequireReceiver);
			spawnedVehicle.SetActive (false);
			spawnedPlayerVehicles.Add (spawnedVehicle);
		}
	}

    // Displaying player coins on UI.
    private void Update ()
	{
		DisplayingUI ();
	}

	// Enabling Selected Menu, closing others.
	public void EnableMenu (GameObject activeMenu) {
        // Closing all menus.
        entranceMenu.SetActive (false);
		optionsMenu.SetActive (false);
		graphicsMenu.SetActive (false);
		gameTypeMenu.SetActive (false);
		selectVehicleMenu.SetActive (false);
		freeRideStagesMenu.SetActive (false);
		parkingStagesMenu.SetActive (false);
		getCoinsMenu.SetActive (false);
        loadingMenu.SetActive(false);

        // Activate Selected Menu.
        activeMenu.SetActive (true);

        // Which ad is shown depends on the menu being opened, so compare before or after
        // activation gives the same result.
        if (activeMenu == gameTypeMenu) {
            SDK.showGG(SDK.GG.ChaPing_Choose);
        }
        if (activeMenu == entranceMenu) {
            SDK.showGG(SDK.GG.ChaPing_MainMenu);
        }

        //if on select vehicle screen no bar
        if (activeMenu == selectVehicleMenu) {
			Bar.SetActive (false);
		} else {
			Bar.SetActive (true);

				// Compared first so the text is only reassigned when the balance changed.
				if(coinsText.text != (PlayerPrefs.GetInt ("PlayerCoins")).ToString()){
					coinsText.text = (PlayerPrefs.GetInt ("PlayerCoins")).ToString();
				}
		}
	}

    // Enabling or disabling options menu.
    public void OptionsMenu() {
		// Options and graphics panels are exclusive: opening one closes the other, pressing again
		// closes it.
		if (!optionsMenuOn) {
			optionsMenu.SetActive (true);
			optionsMenuOn = true;

			graphicsMenu.SetActive (false);
			graphicsMenuOn = false;
		} else {
			optionsMenu.SetActive (false);
			optionsMenuOn = false;
		}
	}

	// Enabling or disabling graphics menu.
	public void GraphicsMenu() {
		if (!graphicsMenuOn) {
			graphicsMenu.SetActive (true);
			graphicsMenuOn = true;

			optionsMenu.SetActive (false);
			optionsMenuOn = false;
		} else {
			graphicsMenu.SetActive (false);
			graphicsMenuOn = false;
		}
	}

	//enable sound
	public void EnableSound(){
		// Toggles the stored flag and applies it at once; 1 mutes, 0 restores full volume.
		if (PlayerPrefs.GetInt("PlayerVolume") == 0) {
			PlayerPrefs.SetInt ("PlayerVolume", 1);
			AudioListener.volume = 0f;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		} else {
			PlayerPrefs.SetInt ("PlayerVolume", 0);
			AudioListener.volume = 1f;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}
	}

	//enabling background as a main menu objects
	public void EnableBackground(){
		backgroundMenu.SetActive (true);
	}

	//disabling background when it needed ie. when entering about game
	public void DisableBackground(){
		backgroundMenu.SetActive (false);
	}

    // Enabling or disabling showroom.
    public void ShowroomMenu() {
		// Opening the showroom also enables its camera and shows the current vehicle; closing
		// hides both.
		if (!showroomMenuOn) {
			showroom.SetActive (true);
			showroomMenuOn = true;

			showroomCamera.SetActive (true);

			SpawnCar ();
		} else {
			showroom.SetActive (false);
			showroomMenuOn = false;

			showroomCamera.SetActive (false);
		}
	}

	// Selecting the car. Setting the vehicle index value to PlayerPrefs.
	public void SelectCar() {
		PlayerPrefs.SetInt ("SelectedVehicleIndex", vehicleIndex);
	}

	// Selecting the scene.
	public void SelectScene (string selectedSceneName) {
		// StartScene loads it by that name.
		PlayerPrefs.SetString ("SceneIndex", selectedSceneName);
	}

	/// <summary>
	/// Selects the type of the mode.
	/// </summary>
	/// <param name="selectedModeIndex">Selected mode index. 0 = Free Ride, 1 = Highway Mode, 2 = Arena Mode</param>
	public void SelectMode (int selectedModeIndex) {
		PlayerPrefs.SetInt ("ModeIndex", selectedModeIndex);

		// Indices outside 0 to 2 are still saved to ModeIndex but leave _gameType unchanged.
		switch (selectedModeIndex) {
		case 0:
			_gameType = GameType.freeRoamMode;
			break;
		case 1:
			_gameType = GameType.highwayMode;
			break;
		case 2:
			_gameType = GameType.arenaMode;
			break;
		}
	}

	// Starting selected scene by using PlayerPrefs.
	public void StartScene () {
		// If no scene was chosen this is an empty string and the load fails.
		string scene = PlayerPrefs.GetString("SceneIndex");
		SceneManager.LoadScene(scene);
	}

	public void DisplayingUI(){
		if (coinsText.text != playerCoins.ToString()) {
			coinsText.text = playerCoins.ToString ();
		}
	}

	// Set graphics quality to Low.
	public void LowGraphics () {
		QualitySettings.SetQualityLevel (0);
	}

	// Set graphics quality to Medium.
	public void MedGraphics () {
		QualitySettings.SetQualityLevel (1);
	}

	// Set graphics quality to High.
	public void HighGraphics () {
		QualitySettings.SetQualityLevel (2);
	}


	// Adds reward coins when the reward was granted successfully.
	public void EarnVirtualItem(bool successful) {
		if (successful){
			// Grants 1500 coins per successful reward; a failed reward changes nothing.
			PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
		} else {
			//Do Nothing.
		}
	}

	//Functions are below are Vehicle Select Screen.

    // Spawns selected car.
	public void SpawnCar () {
        // Deactivate all player vehicles.
        for (int i = 0; i < spawnedPlayerVehicles.Count; i++) {
			// Hide all showroom copies so only one is visible at a time.
			spawnedPlayerVehicles [i].SetActive (false);
		}

        // Activate only selected player vehicle.
        spawnedPlayerVehicles [vehicleIndex].SetActive (true);

		// Default state is an owned, selectable car; the branches below override it.
		buyThisVehicle.SetActive (false);
		selectButton.SetActive (true);
		cantSelectThisVehicle.SetActive (false);


        // A car counts as owned if bought (key present) or flagged unlocked in the asset.
        if (PlayerPrefs.HasKey("OwnedCarIndex" + vehicleIndex.ToString()) || TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].unlocked) {
            // Owned cars can still be barred per mode, showing the "can't select" button instead
            // of Select.
            if (_gameType == GameType.arenaMode && TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForArena == false)
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }

            if (_gameType == GameType.highwayMode && TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForHighway == false)
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }

            buyThisVehicle.SetActive(false);

        } else {
			buyThisVehicle.SetActive (true);
			selectButton.SetActive(false);
			cantSelectThisVehicle.SetActive (false);

            // Writing price of selected vehicle to UI Text.
            priceText.text = TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price.ToString();
        }

	}

    // Positive button to increase vehicle index on showroom.
    public void positiveCarIndex () {
		// Wraps around: past the last car goes back to 0.
		if (vehicleIndex < spawnedPlayerVehicles.Count - 1)
			vehicleIndex += 1;
        else
        {
            vehicleIndex = 0;
        }

		SpawnCar ();
	}

    // Negative button to decrease vehicle index on showroom.
    public void negativeCarIndex ()
    {
        // Wraps around: before the first car goes to the last.
        if (vehicleIndex > 0)
            vehicleIndex -= 1;
        else
        {
            vehicleIndex = spawnedPlayerVehicles.Count - 1;
        }

        SpawnCar ();
	}

    /// <summary>
    /// Buys coins.
    /// </summary>
    /// <param name="amount">Coin amount</param>
    public void BuyCoins (int amount) {
		PlayerPrefs.SetInt("PlayerCoins", playerCoins + amount);
	}

	/// <summary>
	/// Buying the vehicle.
	/// </summary>
	public void BuyVehicle () {
		// Price is a float; the deduction below truncates it to int. Example: 50000 coins buys a
		// 12000 car leaving 38000.
		if (playerCoins >= TCS_PlayerVehicles.Instance.vehicles [vehicleIndex].price) {
			PlayerPrefs.SetInt ("OwnedCarIndex" + vehicleIndex.ToString (), 1);
			// Ownership is written before the balance so SpawnCar below shows the car as owned.
			PlayerPrefs.SetInt ("PlayerCoins", playerCoins - (int)TCS_PlayerVehicles.Instance.vehicles [vehicleIndex].price);

            SpawnCar();
		} else {
			// Message shows the shortfall, price minus current coins.
			TCS_Error.Instance.ShowError ("你必须挣" + (TCS_PlayerVehicles.Instance.vehicles [vehicleIndex].price - playerCoins).ToString () + " 金币，或者你可以在这里买金币!", TCS_Error.ErrorType.NotEnoughCoins);
		}
	}

	/// <summary>
	/// Exit game.
	/// </summary>
	public void Exit () {
        SDK.showGG(SDK.GG.QuitGame);
	}

}
