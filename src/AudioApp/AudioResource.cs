namespace AudioApp
{
	// An audio resource: its name, the name of its image resource and whether it is locked.
	public class AudioResource
	{
		private string m_name;
		private string m_imageResourceName;
		private bool m_locked;

		public AudioResource(string name, string imageResourceName, bool locked)
		{
			m_name = name;
			m_imageResourceName = imageResourceName;
			m_locked = locked;
		}

		public string GetName()
		{
			return m_name;
		}

		public string GetImageResourceName()
		{
			return m_imageResourceName;
		}

		public bool IsLocked()
		{
			return m_locked;
		}
	}
}
