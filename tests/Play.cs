using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is shared: tests run one after another.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the program on a store of its own and plays it through the start's commands.
public abstract class Play {
	protected readonly StringWriter log = new ();
	protected string screen;

	protected Play () {
		PlayerPrefs.file = Path.Combine (Path.GetTempPath (), "tcs-tests", "PlayerPrefs.json");
		Console.SetOut (log);
		// The last test's scene is unloaded before the store is emptied.
		Host.Start ();
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		screen = Host.Start ();
	}

	protected string Do (params string[] commands) {
		foreach (string command in commands)
			screen = Host.Execute (command);
		return screen;
	}

	protected TCS_PlayerHandler Car => Object.FindObjectOfType<TCS_PlayerHandler> ();
}
