// Stand-in for the Unity engine: the application's folders and platform, render settings, system
// information, logging and the inspector attribute.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public static class Application
	{
		/// <summary>Settable; by default a folder under the user's local data.</summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

		/// <summary>By default the program's own folder, which holds Resources/.</summary>
		public static string dataPath = AppContext.BaseDirectory;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}
	}

	public static class RenderSettings
	{
		public static float fogStartDistance;
		public static float fogEndDistance;
	}

	public static class SystemInfo
	{
		/// <summary>This machine's memory, in megabytes.</summary>
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
