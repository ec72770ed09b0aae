using UnityEngine;

// The NGUI alert box in the scene: a title, a message, and OK and cancel buttons.
public class AlertBoxDialog : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_messageLabel;
	public UILabel m_okLabel;
	public UILabel m_cancelLabel;

	private static AlertBoxDialog m_box;
	private GameObject m_target;
	private bool m_closeOnClick;
	private string m_callback;

	void Awake()
	{
		m_box = this;
		NGUITools.SetActive(gameObject, false);
	}

	public static void ShowAlertBox(string title, string message, string okText, string cancelText)
	{
		ShowAlertBox(null, title, message, okText, cancelText, true, null);
	}

	/// <summary>
	/// Shows the box; the cancel button shows only for a non-empty cancelText. A click sends callback
	/// to target with the button's caption, when both are set.
	/// </summary>
	public static void ShowAlertBox(GameObject target, string title, string message, string okText, string cancelText, bool closeOnClick, string callback)
	{
		m_box.m_target = target;
		m_box.m_closeOnClick = closeOnClick;
		m_box.m_callback = callback;
		m_box.m_titleLabel.text = title;
		m_box.m_messageLabel.text = message;
		m_box.m_okLabel.text = okText;
		m_box.m_cancelLabel.text = cancelText;
		NGUITools.SetActive(m_box.m_cancelLabel.gameObject, !string.IsNullOrEmpty(cancelText));
		NGUITools.SetActive(m_box.gameObject, true);
	}

	public void OkClicked()
	{
		ButtonClicked(m_okLabel);
	}

	public void CancelClicked()
	{
		ButtonClicked(m_cancelLabel);
	}

	private void ButtonClicked(UILabel button)
	{
		if (m_closeOnClick)
		{
			NGUITools.SetActive(gameObject, false);
		}
		if (m_target != null && !string.IsNullOrEmpty(m_callback))
		{
			m_target.SendMessage(m_callback, button.text);
		}
	}
}
