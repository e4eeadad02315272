// Replacement for the vehicle kit's audio helper (outside code that can't be had here), written from its callers.
using UnityEngine;

public class RCC_CreateAudioSource : MonoBehaviour {

	AudioSource source;

	// A child object of that name holding an AudioSource with these settings.
	public static AudioSource NewAudioSource (GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished) {
		GameObject audioObject = new GameObject (audioName);
		audioObject.transform.SetParent (go.transform, false);
		AudioSource source = audioObject.AddComponent<AudioSource> ();
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.volume = volume;
		source.clip = audioClip;
		source.loop = loop;
		if (playNow)
			source.Play ();
		if (destroyAfterFinished)
			audioObject.AddComponent<RCC_CreateAudioSource> ().source = source;
		return source;
	}

	// Removes the object once its clip has played.
	void Update () {
		if (!source.isPlaying)
			Destroy (gameObject);
	}
}
