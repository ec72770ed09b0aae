using System;

namespace AudioApp
{
	// Hands the app's events on to the parts that listen for them.
	public static class EventManager
	{
		// The part of the app that loads resources subscribes.
		public static event Action<AudioResource> OnLoadResource;

		public static void TriggerLoadResource(AudioResource res)
		{
			if (OnLoadResource != null)
			{
				OnLoadResource(res);
			}
		}
	}
}
