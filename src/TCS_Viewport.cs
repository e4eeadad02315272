using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Showing earned points on gameplay scenes.
/// </summary>
public class TCS_Viewport : MonoBehaviour {

	//		Singleton of this script for easy access to this script from others.
	private static TCS_Viewport _Instance;
	public static TCS_Viewport Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<TCS_Viewport>();
			}

			return _Instance;
		}
	}

	public Text pointsText;

	// Showing the last earned points.
	public void ShowPoints (int points) {
		pointsText.text = "+" + points.ToString ();
	}

}
