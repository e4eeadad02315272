// Stand-in for the Unity engine: saved settings and assets read from files.
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {

	// Kept in one plain file, so that the next start sees what the last one saved.
	public static class PlayerPrefs {
		public static string file = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "TCS", "PlayerPrefs.json");

		static Dictionary<string, string> prefs;
		static string loaded;

		// Read from the file once, then kept in memory.
		static Dictionary<string, string> Read () {
			if (loaded != file) {
				prefs = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new ();
				loaded = file;
			}
			return prefs;
		}

		static void Save (Dictionary<string, string> saved) {
			prefs = saved;
			loaded = file;
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllText (file, JsonSerializer.Serialize (prefs));
		}

		/// <summary>
		/// Each set writes the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set (string key, string value) {
			Read () [key] = value;
			Save (prefs);
		}

		/// <summary>
		/// Ints and strings share one string store, so GetInt parses whatever SetString saved and
		/// gives 0 when it isn't a whole number; Unity keeps the two kinds apart.
		/// </summary>
		public static int GetInt (string key) => int.TryParse (GetString (key), out int value) ? value : 0;
		public static void SetInt (string key, int value) => Set (key, value.ToString ());
		public static string GetString (string key) => Read ().GetValueOrDefault (key, "");
		public static void SetString (string key, string value) => Set (key, value);
		public static bool HasKey (string key) => Read ().ContainsKey (key);
		public static void DeleteAll () => Save (new ());
	}

	// Reads Resources/<path>.json next to the program; the file names its class in "m_Script".
	public static class Resources {
		public static Object Load (string path) {
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists (file))
				return null;
			JsonElement json = JsonDocument.Parse (File.ReadAllText (file)).RootElement;
			var asset = (Object)Fill (Activator.CreateInstance (Find (json.GetProperty ("m_Script").GetString ())), json);
			asset.name = path;
			return asset;
		}

		static Type Find (string name) => AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (name) ?? a.GetType ("UnityEngine." + name)).First (t => t != null);

		// Public fields take the values of the properties of the same name.
		static object Fill (object target, JsonElement json) {
			foreach (JsonProperty p in json.EnumerateObject ()) {
				FieldInfo field = target.GetType ().GetField (p.Name);
				field?.SetValue (target, Value (p.Value, field.FieldType));
			}
			return target;
		}

		static object Value (JsonElement json, Type type) {
			if (type == typeof (GameObject))
				return Prefab (json);
			if (type.IsSubclassOf (typeof (Object))) {
				// A blank placeholder of that name.
				var placeholder = (Object)Activator.CreateInstance (type);
				placeholder.name = json.GetString ();
				return placeholder;
			}
			if (type.IsArray) {
				var array = Array.CreateInstance (type.GetElementType (), json.GetArrayLength ());
				int i = 0;
				foreach (JsonElement e in json.EnumerateArray ())
					array.SetValue (Value (e, type.GetElementType ()), i++);
				return array;
			}
			if (type.IsPrimitive || type == typeof (string))
				return json.Deserialize (type);
			return Fill (Activator.CreateInstance (type), json);
		}

		// {"name", "components": {"TypeName": {fields}}, "children": [...]}, built outside the scene.
		static GameObject Prefab (JsonElement json) {
			var prefab = new GameObject (json.GetProperty ("name").GetString (), false);
			foreach (JsonProperty p in json.EnumerateObject ())
				switch (p.Name) {
				case "position":
					prefab.transform.localPosition = (Vector3)Value (p.Value, typeof (Vector3));
					break;
				case "tag":
					prefab.tag = p.Value.GetString ();
					break;
				case "layer":
					prefab.layer = p.Value.GetInt32 ();
					break;
				case "components":
					foreach (JsonProperty c in p.Value.EnumerateObject ()) {
						var component = (Component)Activator.CreateInstance (Find (c.Name));
						component.gameObject = prefab;
						prefab.components.Add ((Component)Fill (component, c.Value));
					}
					break;
				case "children":
					foreach (JsonElement c in p.Value.EnumerateArray ())
						Prefab (c).transform.SetParent (prefab.transform, false);
					break;
				}
			return prefab;
		}
	}
}
