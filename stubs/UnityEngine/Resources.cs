// Stand-in for the Unity engine (UnityEngine): assets loaded by path from the app's Resources folder,
// and PlayerPrefs kept in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();
		static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };

		/// <summary>
		/// A file under Resources/ whatever its extension: an image gives a Texture, a sound an
		/// AudioClip, named after the path; the same path gives the same object.
		/// </summary>
		public static Object Load (string path) {
			Object asset;
			if (loaded.TryGetValue (path, out asset)) {
				return asset;
			}
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			string file = Directory.Exists (folder) ? Directory.GetFiles (folder, Path.GetFileName (path) + ".*").FirstOrDefault () : null;
			if (file == null) {
				return null;
			}
			asset = images.Contains (Path.GetExtension (file).ToLowerInvariant ()) ? (Object)new Texture () : new AudioClip ();
			asset.name = path;
			loaded [path] = asset;
			return asset;
		}

		public static T Load<T> (string path) where T : Object {
			return Load (path) as T;
		}
	}

	/// <summary>
	/// Values live in memory for the run; a missing key reads 0 or "".
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
		}

		public static string GetString (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is string ? (string)value : "";
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}

		public static bool HasKey (string key) {
			return values.ContainsKey (key);
		}

		public static void Save () {
		}

		public static void DeleteAll () {
			values.Clear ();
		}
	}
}
