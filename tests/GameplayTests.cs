/*
 * xUnit tests that play the game through the host's commands in each of the three modes. Each
 * enters the gameplay scene from the menu with Enter, acts through Do, then checks the car's
 * fields, the screen line or the log, including what the menu shows once a game ends.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : Play {

	// Enters the gameplay scene from the main menu in that mode.
	void Enter (int mode) => Do ("SelectMode " + mode, "SelectScene Gameplay", "StartScene");

	[Fact]
	public void SelectedCarSpawnsOnTheGround () {
		Do ("ShowroomMenu", "positiveCarIndex", "SelectCar");
		Enter (0);
		Assert.Equal ("Car1(Clone)", Car.name);
		// Wheel 0.5 below the body, radius 0.4, half of 0.2 suspension, on ground at 0.
		Assert.Contains ("height 1.00", screen);
	}

	[Fact]
	public void OverSpeedBonusIsBankedWhenSlowingDown () {
		Enter (0);
		Do ("drive 100 2");
		Assert.InRange (Car.overSpeedCoins, 20, 21);
		Assert.Equal (0, Car.totalCoins);
		int bonus = Car.overSpeedCoins;
		Do ("drive 30 1");
		Assert.Equal (bonus, Car.totalCoins);
		Assert.EndsWith ("points +" + bonus, screen);
	}

	[Fact]
	public void BatteryDrainsAndRunsOut () {
		Enter (0);
		Do ("drive 100 2");
		Assert.InRange (Car.totalEnergy, 95.5f, 96.5f);
		Assert.StartsWith ("coins ", Do ("drive 100 60"));
		Assert.Contains ("Game over: OutOfBattery", log.ToString ());
		// About 50000, the balance the arena test ends on, plus what this run banked.
		Assert.InRange (PlayerPrefs.GetInt ("PlayerCoins"), 50490, 50510);
	}

	[Fact]
	public void PickupsPayChargeAndWin () {
		Enter (0);
		Do ("drive 30 5", "pickup Battery");
		Assert.Equal (100f, Car.totalEnergy);
		Assert.Equal ("EnergyBuzz", Car.GetComponentInChildren<AudioSource> ().name);
		// Each sound is gone once it has played.
		Do ("drive 30 1.1", "pickup TwentyFiveCoins", "pickup FiftyCoins", "pickup HundredCoins", "pickup FiveHundredCoins");
		// 25 + 50 + 100 + 500 = 675.
		Assert.Equal (675, Car.totalCoins);
		Assert.Equal ("EarnedCoin", Car.GetComponentInChildren<AudioSource> ().name);
		Assert.StartsWith ("coins 55675 |", Do ("pickup MagicBox"));
		Assert.Contains ("Game over: Win", log.ToString ());
	}

	[Fact]
	public void NearMissesBuildACombo () {
		Enter (1);
		Do ("drive 40 1", "pass");
		// A pass at 40 km/h does not count as a near miss; the one at 80 km/h below does.
		Assert.Equal (0, Car.nearMisses);
		Do ("drive 80 1", "pass");
		Assert.Equal (1, Car.combo);
		Assert.EndsWith ("points +100", screen);
		Assert.Equal ("NearMiss", Car.GetComponentInChildren<AudioSource> ().name);
		Do ("pass");
		Assert.Equal (2, Car.nearMisses);
		Assert.Equal (2, Car.combo);
		Assert.EndsWith ("points +133", screen);
		// Three seconds without a pass let the combo lapse to 0.
		Do ("drive 80 3");
		Assert.Equal (0, Car.combo);
	}

	[Fact]
	public void HighwayCrashEndsTheGameAndBanksTheCoins () {
		Enter (1);
		Do ("drive 80 1", "crash 20");
		// A 20 km/h crash leaves the car in play; the 50 km/h one below ends the game.
		Assert.NotNull (Car);
		int coins = Car.overSpeedCoins;
		Assert.StartsWith ("coins " + (50000 + coins) + " |", Do ("crash 50"));
		Assert.Contains ("Game over: GameOver", log.ToString ());
	}

	[Fact]
	public void ArenaHasNoBatteryOrBonusAndEndsInTheDeadZone () {
		Enter (2);
		Do ("drive 100 2", "crash 50");
		Assert.Equal (100f, Car.totalEnergy);
		Assert.Equal (0, Car.overSpeedCoins);
		Assert.StartsWith ("coins 50000 |", Do ("pickup DeadZone"));
		Assert.Contains ("Game over: GameOver", log.ToString ());
	}

	[Fact]
	public void ShadowPointsDownAlongTheCarsHeading () {
		Enter (0);
		// Turning the car 90 degrees about y should turn the shadow's yaw with it.
		Car.transform.rotation = Quaternion.Euler (0f, 90f, 0f);
		Do ("drive 0 0");
		Vector3 shadow = Car.GetComponentInChildren<TCS_ProjectorRotation> ().transform.eulerAngles;
		// A pitch of 90 points straight down; compared to 2 decimal places.
		Assert.Equal (90f, shadow.x, 2);
		Assert.Equal (90f, shadow.y, 2);
	}
}
