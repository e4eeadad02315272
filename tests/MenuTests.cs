/*
 * Drives the main menu through text commands that Play's Do passes to Host.Execute, then checks
 * the returned screen line (coins, open pages, bar, sound, car and quality parts) and the captured
 * console log. Each test starts from the emptied store that Play's constructor sets up, with 50000
 * coins.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Play {

	[Fact]
	public void LaunchSeedsCoinsOnceAndKeepsWhatWasSaved () {
		Assert.StartsWith ("coins 50000 | open backgroundMenu,entranceMenu | bar on | sound on", screen);
		Assert.Equal (1.2f, Time.timeScale);
		Assert.Equal (50, Application.targetFrameRate);
		Assert.Null (Car);
		// Turns sound off, then buys car 1 (price 12000) and selects it, so all three choices are
		// saved in the store.
		Do ("EnableSound", "ShowroomMenu", "positiveCarIndex", "BuyVehicle", "SelectCar");

		// Starts again without clearing the store: coins show 50000 - 12000 = 38000, and sound
		// stays off.
		screen = Host.Start ();
		Assert.StartsWith ("coins 38000 | ", screen);
		Assert.Contains ("sound off", screen);
		Assert.Equal (0f, AudioListener.volume);
		Assert.Contains ("car 1 Select", Do ("ShowroomMenu"));
		// The selected car from the earlier run is the one spawned after the restart.
		Assert.Equal ("Car1(Clone)", Car.name);
	}

	[Fact]
	public void EnableMenuOpensOnePageWithItsAdAndBar () {
		// Each EnableMenu opens exactly that page beside the background, and the gameTypeMenu page
		// also logs its own ad.
		Assert.StartsWith ("coins 50000 | open backgroundMenu,gameTypeMenu | bar on", Do ("EnableMenu gameTypeMenu"));
		Assert.Contains ("Ad: ChaPing_Choose", log.ToString ());
		Assert.Contains ("open backgroundMenu,selectVehicleMenu | bar off", Do ("EnableMenu selectVehicleMenu"));
		Assert.Contains ("open backgroundMenu,entranceMenu | bar on", Do ("EnableMenu entranceMenu"));
		Assert.Contains ("Ad: ChaPing_MainMenu", log.ToString ());
	}

	[Fact]
	public void PanelsBackgroundAndQuality () {
		Assert.Contains ("open backgroundMenu,entranceMenu,optionsMenu |", Do ("OptionsMenu"));
		Assert.Contains ("open backgroundMenu,entranceMenu,graphicsMenu |", Do ("GraphicsMenu"));
		// A second GraphicsMenu closes the panel that the first one opened.
		Assert.Contains ("open backgroundMenu,entranceMenu |", Do ("GraphicsMenu"));
		Assert.Contains ("open entranceMenu |", Do ("DisableBackground"));
		Assert.Contains ("open backgroundMenu,entranceMenu |", Do ("EnableBackground"));
		Assert.EndsWith ("quality 2", Do ("HighGraphics"));
		Assert.EndsWith ("quality 1", Do ("MedGraphics"));
		Assert.EndsWith ("quality 0", Do ("LowGraphics"));
	}

	[Fact]
	public void SoundToggles () {
		var menu = Object.FindObjectOfType<TCS_MenuHandlerMainMenu> ();
		// Sound starts on, so the first toggle switches it off.
		Assert.Contains ("sound off", Do ("EnableSound"));
		Assert.Equal (menu.soundsOFFSprite, menu.soundSprite.sprite);
		Assert.Contains ("sound on", Do ("EnableSound"));
		Assert.Equal (1f, AudioListener.volume);
	}

	[Fact]
	public void ShowroomBrowsesWithWrapAroundAndShowsWhatCanBeDone () {
		Assert.Contains ("car 0 Select", Do ("ShowroomMenu"));
		Assert.Contains ("car 1 Buy 12000", Do ("positiveCarIndex"));
		Assert.Contains ("car 2 Buy 80000", Do ("positiveCarIndex"));
		// With three cars, stepping forward from car 2 wraps to car 0, and stepping back from car
		// 0 wraps to car 2.
		Assert.Contains ("car 0 Select", Do ("positiveCarIndex"));
		Assert.Contains ("car 2 Buy 80000", Do ("negativeCarIndex"));
		// Buys car 2 and car 1 out of 150000 coins, then switches to mode 2, so ownership alone no
		// longer decides the button.
		Do ("BuyCoins 100000", "BuyVehicle", "negativeCarIndex", "BuyVehicle", "positiveCarIndex", "SelectMode 2");
		Assert.Contains ("car 1 Can't select", Do ("negativeCarIndex"));
		Assert.Contains ("car 2 Select", Do ("positiveCarIndex"));
		Assert.Contains ("car 2 Can't select", Do ("SelectMode 1", "negativeCarIndex", "positiveCarIndex"));
		// A second ShowroomMenu closes the showroom, so the screen has no car part.
		Assert.DoesNotContain ("car", Do ("ShowroomMenu"));
	}

	[Fact]
	public void ShowroomCameraCirclesTheCar () {
		var menu = Object.FindObjectOfType<TCS_MenuHandlerMainMenu> ();
		Do ("ShowroomMenu", "positiveCarIndex");
		Vector3 before = menu.showroomCamera.transform.position;
		Do ("negativeCarIndex");
		Assert.NotEqual (before, menu.showroomCamera.transform.position);
		// The camera stays 10 units from the spawn point, checked to 3 decimal places.
		Assert.Equal (10f, Vector3.Distance (menu.showroomCamera.transform.position, menu.spawnTransform.position), 3);
		Do ("ShowroomMenu");
		Assert.False (menu.showroomCamera.activeSelf);
	}

	[Fact]
	public void BuyingTakesThePriceOrShowsTheShortfall () {
		Do ("ShowroomMenu", "positiveCarIndex");
		Assert.StartsWith ("coins 38000 | open backgroundMenu,entranceMenu | bar on | car 1 Select", Do ("BuyVehicle"));
		Do ("positiveCarIndex");
		// Car 2 costs 80000 against 38000 coins, so the message states the missing 42000.
		Assert.EndsWith ("error 你必须挣42000 金币，或者你可以在这里买金币!", Do ("BuyVehicle"));
		Assert.Contains ("coins 38000 |", screen);
		Assert.Contains ("car 2 Buy 80000", screen);
	}

	[Fact]
	public void StartSceneLoadsOnlyAChosenSceneOfTheBuild () {
		Assert.StartsWith ("coins", Do ("StartScene"));
		// With no scene chosen the name is empty, the load fails, and the menu screen stays.
		Assert.Contains ("Scene '' couldn't be loaded because it has not been added to the build settings", log.ToString ());
		Assert.StartsWith ("coins", Do ("SelectScene Nowhere", "StartScene"));
		Assert.Contains ("Scene 'Nowhere' couldn't be loaded", log.ToString ());
		Assert.StartsWith ("mode freeRoamMode", Do ("SelectScene Gameplay", "StartScene"));
	}

	[Fact]
	public void RewardedAndBoughtCoins () {
		// A rewarded result of true adds 1500 coins, and false adds nothing.
		Assert.StartsWith ("coins 51500 |", Do ("EarnVirtualItem true"));
		Assert.StartsWith ("coins 51500 |", Do ("EarnVirtualItem false"));
		Assert.StartsWith ("coins 52500 |", Do ("BuyCoins 1000"));
	}

	[Fact]
	public void ExitShowsTheQuitAdAndQuits () {
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		Do ("Exit");
		// The handler is removed right away so it doesn't outlive this test.
		Application.quitting -= quitting;
		Assert.True (quit);
		Assert.Contains ("Ad: QuitGame", log.ToString ());
	}
}
