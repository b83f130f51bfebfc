// Stand-in for the Unity engine: Resources reads assets from Application.dataPath/Resources/.
// A .json file is a prefab: a GameObject outside the scene named after the file, holding the one
// component its "component" key names, whose public fields take the file's other keys. A .wav file
// is an AudioClip whose length comes from its header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (cache.TryGetValue(path, out asset))
				return asset;
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(file + ".json"))
				asset = LoadPrefab(path, file + ".json");
			else if (File.Exists(file + ".wav"))
				asset = LoadClip(Path.GetFileName(path), file + ".wav");
			cache[path] = asset;
			return asset;
		}

		/// <summary>Asking for a component type gives the prefab's component.</summary>
		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			GameObject prefab = asset as GameObject;
			if (prefab != null && typeof(Component).IsAssignableFrom(type))
				return prefab.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>The assets of that type directly in the folder, by file name.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(folder))
				return new Object[0];
			return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f), type))
				.Where(asset => asset != null).ToArray();
		}

		private static GameObject LoadPrefab(string path, string file)
		{
			using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
			{
				GameObject prefab = new GameObject(Path.GetFileName(path), false);
				string typeName = json.RootElement.GetProperty("component").GetString();
				Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
				Component component = prefab.AddComponent(type);
				foreach (JsonProperty property in json.RootElement.EnumerateObject().Where(p => p.Name != "component"))
				{
					FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
					field.SetValue(component, Convert(property.Value, field.FieldType));
				}
				return prefab;
			}
		}

		/// <summary>Numbers, strings, bools, enums by name, other assets by path, and arrays of those.</summary>
		private static object Convert(JsonElement value, Type type)
		{
			if (type.IsArray)
			{
				JsonElement[] items = value.EnumerateArray().ToArray();
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
					array.SetValue(Convert(items[i], type.GetElementType()), i);
				return array;
			}
			if (type.IsEnum)
				return Enum.Parse(type, value.GetString());
			if (typeof(Object).IsAssignableFrom(type))
				return Load(value.GetString(), type);
			if (type == typeof(string))
				return value.GetString();
			if (type == typeof(bool))
				return value.GetBoolean();
			return System.Convert.ChangeType(value.GetDouble(), type);
		}

		private static AudioClip LoadClip(string clipName, string file)
		{
			byte[] wav = File.ReadAllBytes(file);
			int byteRate = 0;
			int dataSize = 0;
			for (int chunk = 12; chunk + 8 <= wav.Length; chunk += 8 + BitConverter.ToInt32(wav, chunk + 4))
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, chunk, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(wav, chunk + 16);
				else if (id == "data")
					dataSize = BitConverter.ToInt32(wav, chunk + 4);
			}
			AudioClip clip = new AudioClip();
			clip.name = clipName;
			clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0;
			return clip;
		}
	}
}
