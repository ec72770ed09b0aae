// Stand-in for the NGUI widgets, which can't be had here: only the members that the project's
// scripts call. Nothing is drawn; the widgets hold their values for the scripts to read.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private Callback m_callback;

	public EventDelegate(Callback callback)
	{
		m_callback = callback;
	}

	public void Execute()
	{
		m_callback();
	}
}
