/*
 * Shows one audio resource as a tile with its name and image, shows a lock icon only while the
 * resource is locked and ads are on, and forwards clicks as a load request.
 */
using UnityEngine;

namespace AudioApp
{
	public class Thumbnail : MonoBehaviour
	{
		public UILabel         m_label;
		public UITexture       m_texture;
		public UITexture	  m_lockIcon;
		private AudioResource   m_res;

		// Use this for initialization
		void Start ()
		{
		
		}

		public void CreateThumbnail(AudioResource res)
		{
			m_res = res;
			m_label.text   = m_res.GetName();
			m_texture.mainTexture = Resources.Load(m_res.GetImageResourceName()) as Texture;

			if(!m_res.IsLocked() || !GameGlobal.hasAds)
			{
				NGUITools.SetActive(m_lockIcon.gameObject, false);
			}

		}

		public void ThumbnailClicked()
		{
			EventManager.TriggerLoadResource(m_res);
		}
	}
}
