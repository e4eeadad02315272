using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Showing errors on the error panel.
/// </summary>
public class TCS_Error : MonoBehaviour {

	/// Types of the errors.
	public enum ErrorType { NotEnoughCoins }

	//		Singleton of this script for easy access to this script from others.
	private static TCS_Error _Instance;
	public static TCS_Error Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<TCS_Error>();
			}

			return _Instance;
		}
	}

	public GameObject errorPanel;
	public Text errorText;

	// Opening the error panel with the message.
	public void ShowError (string message, ErrorType errorType) {
		errorPanel.SetActive (true);
		errorText.text = message;
	}

}
