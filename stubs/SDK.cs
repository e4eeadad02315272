// Stand-in for the ad service: shows no ad, prints which one it would show.
using UnityEngine;

public static class SDK {

	public enum GG { ChaPing_MainMenu, ChaPing_Choose, QuitGame }

	public static void showGG (GG ad) {
		Debug.Log ("Ad: " + ad);
		// The quit ad ends the game once it is closed.
		if (ad == GG.QuitGame)
			Application.Quit ();
	}
}
