using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Managing the player on gameplay scenes.
/// </summary>
public class TCS_PlayerHandler : MonoBehaviour {

    // Private rigid.
    Rigidbody rigid;

    // Player speed.
    public float speed;

    // Getting earned coins.
    public int totalCoins = 0;

    // Over speed bonus.
    public int overSpeedCoins = 0;
    /// <summary>
    /// Keeps the fractional bonus; the int is its ceiling, e.g. 0.3 accumulated shows as 1 coin.
    /// </summary>
    private float overSpeedCoinsFloat = 0;

	private string currentTrafficCarNameLeft, currentTrafficCarNameRight;
	internal int nearMisses = 0;		// NearMisses counter.
	internal int combo = 0;			// Combo count.
	internal int maxCombo = 0;		// Max combo count.
	/// <summary>
	/// Seconds since the last near miss; at 2 or more the combo resets.
	/// </summary>
	private float comboTime = 0f;                   // Combo time.

	public float totalEnergy = 100f;
	public float energyConsumption = 2f;

    void Awake()
    {
		rigid = GetComponent<Rigidbody>();
    }

	void OnEnable () {
		// Move vehicle to ground.
		CheckGroundGap ();
	}

    void Update()
    {
		// Return if TCS_GameplayHandler is not found in the scene.
		if (!TCS_GameplayHandler.Instance)
			return;

		// Return if game didn't start yet.
		if (!TCS_GameplayHandler.Instance.gameStarted)
			return;

		// Getting speed (m/s --> km/h).
		speed = rigid.velocity.magnitude * 3.6f;

        // Calculating over speed bonus if game mode is Free Roam.
        switch (TCS_GameplayHandler.Instance._gameType)
        {
            case TCS_GameplayHandler.GameType.freeRoamMode:

				EnergyConsumption ();

                // Enabling over speed bonus if player speed equal to or greater than minimum speed value.
                if (speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed) {

					// Bonus grows at 10 coins per second while at or above the threshold speed.
					overSpeedCoinsFloat += Time.deltaTime * 10f;
					overSpeedCoins = Mathf.CeilToInt(overSpeedCoinsFloat);

                } else {

                    // Adding overspeed as total earned coins.
                    if (overSpeedCoins != 0) {
						totalCoins += overSpeedCoins;
						TCS_Viewport.Instance.ShowPoints (overSpeedCoins);
                        overSpeedCoins = 0;
						overSpeedCoinsFloat = 0;
                    }

                }

                break;

			case TCS_GameplayHandler.GameType.highwayMode:

				EnergyConsumption ();

				CheckNearMiss ();

				// Enabling over speed bonus if player speed equal to or greater than minimum speed value.
				if (speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed) {

					overSpeedCoinsFloat += Time.deltaTime * 10f;
					overSpeedCoins = Mathf.CeilToInt(overSpeedCoinsFloat);

				} else {

					// Adding overspeed as total earned coins.
					if (overSpeedCoins != 0) {
						totalCoins += overSpeedCoins;
						TCS_Viewport.Instance.ShowPoints (overSpeedCoins);
						overSpeedCoins = 0;
						overSpeedCoinsFloat = 0;
					}

				}

				// Adding New near miss.
				comboTime += Time.deltaTime;
				if (comboTime >= 2) {
					combo = 0;
				}

				break;
			
			case TCS_GameplayHandler.GameType.arenaMode:
				
				break;

        }
    }

	void EnergyConsumption(){

		// Drain scales linearly with speed up to 60 km/h and stays at full rate above. Example: at
		// 30 km/h with consumption 2, 1 unit per second.
		totalEnergy -= Time.deltaTime * energyConsumption * Mathf.Lerp (0f, 1f, speed / 60f);

		// Banks the pending bonus before game over so it isn't lost.
		if (totalEnergy < 0) {

			// Adding overspeed as total earned coins.
			totalCoins += overSpeedCoins;
			overSpeedCoins = 0;
			overSpeedCoinsFloat = 0;

			// Disabling player controller and vehicle engine.
			gameObject.SendMessage ("DisableController", SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage ("DisableEngine", SendMessageOptions.DontRequireReceiver);

			// Game over.
			TCS_GameplayHandler.Instance.GameOver (TCS_GameplayHandler.GameOverState.OutOfBattery);

		}

		// Clamped after the check, so a battery pickup can't push energy above 100.
		totalEnergy = Mathf.Clamp (totalEnergy, 0f, 100f);

	}

    // Collider Function for coins.
    void OnTriggerEnter(Collider col)
    {
        // Return if game didn't start yet.
        if (TCS_GameplayHandler.Instance && !TCS_GameplayHandler.Instance.gameStarted)
            return;

		// Calculating earned coins.
		if (col.CompareTag ("TwentyFiveCoins")) {
			totalCoins += 25;
			TCS_Viewport.Instance.ShowPoints (25);
			col.gameObject.SetActive (false);
            RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.earnedCoin.ToString (), 0f, 0f, 0.3f, TCS_Properties.Instance.earnedCoin, false, true, true);
        }
        if (col.CompareTag("FiftyCoins")) {
            totalCoins += 50;
			TCS_Viewport.Instance.ShowPoints (50);
			col.gameObject.SetActive (false);
            RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.earnedCoin.ToString (), 0f, 0f, 0.3f, TCS_Properties.Instance.earnedCoin, false, true, true);
		}
		if (col.CompareTag ("HundredCoins")) {
			totalCoins += 100;
			TCS_Viewport.Instance.ShowPoints (100);
			col.gameObject.SetActive (false);
			RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.earnedCoin.ToString (), 0f, 0f, 0.3f, TCS_Properties.Instance.earnedCoin, false, true, true);
		}
		if (col.CompareTag ("FiveHundredCoins")) {
			totalCoins += 500;
			TCS_Viewport.Instance.ShowPoints (500);
			col.gameObject.SetActive (false);
			RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.earnedCoin.ToString (), 0f, 0f, 0.3f, TCS_Properties.Instance.earnedCoin, false, true, true);
		}

		// Calculating earned Energy.
		if (col.CompareTag("Battery")) {
			// Adds 33 energy; the excess over 100 is removed on the next energy update.
			totalEnergy += 33;
			col.gameObject.SetActive (false);
			RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.energyBuzz.ToString (), 0f, 0f, 1f, TCS_Properties.Instance.energyBuzz, false, true, true);
        }
		if (col.CompareTag("DeadZone")) {
            gameObject.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.GameOver);
        }
		// Game won.
		if (col.CompareTag("MagicBox")) {
			totalCoins += 5000;
			TCS_Viewport.Instance.ShowPoints (5000);
			col.gameObject.SetActive (false);
			RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.earnedCoin.ToString (), 0f, 0f, 0.3f, TCS_Properties.Instance.earnedCoin, false, true, true);
			gameObject.SendMessage ("DisableController", SendMessageOptions.DontRequireReceiver);
			TCS_GameplayHandler.Instance.GameOver (TCS_GameplayHandler.GameOverState.Win);
		}

    }

	void CheckNearMiss () {


		Debug.DrawRay (transform.TransformPoint (rigid.centerOfMass), -transform.right * 1.25f, Color.white);
		Debug.DrawRay (transform.TransformPoint (rigid.centerOfMass), transform.right * 1.25f, Color.white);

		RaycastHit hit;

		// Near miss: a traffic car is remembered while it is within 1.25 m beside the car; the
		// bonus fires on the first frame it is no longer hit.
		if (Physics.Raycast (transform.TransformPoint(rigid.centerOfMass), -transform.right, out hit, 1.25f) && !hit.collider.isTrigger) {
			if (hit.transform.gameObject.layer == LayerMask.NameToLayer (TCS_Properties.Instance.trafficCarsLayer))
				currentTrafficCarNameLeft = hit.transform.name;
		} else {

			// Only pays if the pass happened faster than the over speed threshold; otherwise the
			// remembered car is dropped.
			if (currentTrafficCarNameLeft != null && speed > TCS_Properties.Instance.minimumSpeedForOverSpeed) {

				// Adding near miss.
				nearMisses++;

				// Adding new combo.
				combo++;
				comboTime = 0;
				if (maxCombo <= combo)
					maxCombo = combo;

                // Playing near miss sound.
                RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.nearMissAudioClip.name, 0f, 0f, 0.25f, TCS_Properties.Instance.nearMissAudioClip, false, true, true);

                // Bonus is 100 times combo/1.5, clamped to 1 to 20: combo 1 gives 100, 3 gives
                // 200, 30 or more gives 2000.
                TCS_Viewport.Instance.ShowPoints((int)(100 * Mathf.Clamp(combo / 1.5f, 1f, 20f)));
                totalCoins += (int)(100 * Mathf.Clamp(combo / 1.5f, 1f, 20f));

                currentTrafficCarNameLeft = null;

            } else
				currentTrafficCarNameLeft = null;

		}


		if (Physics.Raycast (transform.TransformPoint(rigid.centerOfMass), transform.right, out hit, 1.25f) && !hit.collider.isTrigger) {
			if (hit.transform.gameObject.layer == LayerMask.NameToLayer (TCS_Properties.Instance.trafficCarsLayer))
				currentTrafficCarNameRight = hit.transform.name;	
		} else {

			if (currentTrafficCarNameRight != null && speed > TCS_Properties.Instance.minimumSpeedForOverSpeed) {

				// Adding near miss.
				nearMisses++;

				// Adding new combo.
				combo++;
				comboTime = 0;
				if (maxCombo <= combo)
					maxCombo = combo;

                // Playing near miss sound.
				RCC_CreateAudioSource.NewAudioSource (gameObject, TCS_Properties.Instance.nearMissAudioClip.name, 0f, 0f, 0.25f, TCS_Properties.Instance.nearMissAudioClip, false, true, true);

				TCS_Viewport.Instance.ShowPoints((int)(100 * Mathf.Clamp(combo / 1.5f, 1f, 20f)));
				totalCoins += (int)(100 * Mathf.Clamp(combo / 1.5f, 1f, 20f));

				currentTrafficCarNameRight = null;

			} else
				currentTrafficCarNameRight = null;

		}
			

	}

	// When player disabled, writing coins to PlayerPrefs.
	void OnDisable () {
		// Banked each time this object is disabled, including scene unload, adding the session's
		// coins to the saved balance.
		int playerCoins = PlayerPrefs.GetInt ("PlayerCoins");
		PlayerPrefs.SetInt ("PlayerCoins", playerCoins + totalCoins);
  	}

    void OnCollisionEnter(Collision col)
    {
        // Return if collision is too soft.
        if (col.relativeVelocity.magnitude < 10)
            return;

        // Return if game didn't start yet.
        if (TCS_GameplayHandler.Instance && !TCS_GameplayHandler.Instance.gameStarted)
            return;

		// Highway Mode.
		if (TCS_GameplayHandler.Instance && TCS_GameplayHandler.Instance._gameType == TCS_GameplayHandler.GameType.highwayMode) {
			// Uses the layer named "TrafficCar" directly rather than the trafficCarsLayer
			// property.
			if (col.gameObject.layer == LayerMask.NameToLayer ("TrafficCar")) {

                // Adding overspeed as total earned coins.
                totalCoins += overSpeedCoins;
                overSpeedCoins = 0;
                overSpeedCoinsFloat = 0;

                // Disabling player controller and vehicle engine.
                gameObject.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);

				// Game over.
				TCS_GameplayHandler.Instance.GameOver (TCS_GameplayHandler.GameOverState.GameOver);

			}
		}

	}

	void CheckGroundGap () {

		WheelCollider col = GetComponentInChildren<WheelCollider> ();
		// Vertical offset between the body and the first wheel collider found.
		float gap = Vector3.Distance (new Vector3(0f, transform.position.y, 0f), new Vector3(0f, col.transform.position.y, 0f));

		RaycastHit hit;

		// Places the body so that wheel rests on the ground: hit height plus offset plus radius
		// plus half the suspension travel. Nothing moves if no ground lies within 10 m below.
		if (Physics.Raycast (col.transform.position, -Vector3.up, out hit, 10f))
			transform.position = new Vector3 (transform.position.x, hit.point.y + gap + col.radius + (col.suspensionDistance / 2f), transform.position.z);

	}


}
