// Stand-in for the Unity engine, which can't be had here: only the members that the project's
// scripts call, enough for them to run outside the engine. It renders nothing and loads no scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// No scenes load here, so there is nothing to keep alive.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class GameObject : Object
	{
		private const BindingFlags m_methodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private List<Component> m_components = new List<Component>();
		private bool m_active = true;

		public GameObject(string name)
		{
			this.name = name;
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public void SetActive(bool value)
		{
			m_active = value;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		// The component is attached before its Awake runs, as in the engine.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_components.Add(component);
			MethodInfo awake = typeof(T).GetMethod("Awake", m_methodFlags, Type.EmptyTypes);
			if (awake != null)
			{
				awake.Invoke(component, null);
			}
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in m_components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, m_methodFlags);
				if (method != null)
				{
					method.Invoke(component, new object[] { value });
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject
		{ get; internal set; }
	}

	public class MonoBehaviour : Component
	{
		// Runs the routine to its end at once, waiting out each WaitForSeconds.
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				if (wait != null)
				{
					Thread.Sleep(TimeSpan.FromSeconds(wait.m_seconds));
				}
			}
		}
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		// Set by the host: the start or a test.
		public static RuntimePlatform platform
		{ get; set; }
	}

	public class Texture : Object
	{
	}

	public static class Resources
	{
		// Returns a Texture for an image file Resources/<path>.* beside the program, else null.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			if (Directory.Exists(folder))
			{
				foreach (string found in Directory.GetFiles(folder, Path.GetFileName(file) + ".*"))
				{
					string extension = Path.GetExtension(found).ToLowerInvariant();
					if (extension == ".png" || extension == ".jpg")
					{
						return new Texture();
					}
				}
			}
			return null;
		}
	}
}
