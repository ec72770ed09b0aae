using System;
using UnityEngine;
using Xunit;

// A process can create one PurchaseManager: the tests that share it run one at a time in this collection.
[Collection("Game")]
public class PurchaseTests
{
	private AlertBoxDialog m_alert;

	public PurchaseTests()
	{
		Application.platform = RuntimePlatform.Android;
		m_alert = new GameObject("AlertBox").AddComponent<AlertBoxDialog>();
		m_alert.m_titleLabel = new GameObject("Title").AddComponent<UILabel>();
		m_alert.m_messageLabel = new GameObject("Message").AddComponent<UILabel>();
		m_alert.m_okLabel = new GameObject("OK").AddComponent<UILabel>();
		m_alert.m_cancelLabel = new GameObject("Cancel").AddComponent<UILabel>();
		PurchaseManager.CreatePurchaseManager();
	}

	// The store owns an item only after a paid purchase, so the restore follows the purchases.
	[Fact]
	public void PurchaseItemThenRestorePurchases()
	{
		string result = null;
		string announced = null;
		// All results are folded into one string; a failed purchase arrives as "FAILED", 1, false,
		// giving "FAILED 1 False".
		PurchaseCompleteHandler handler = (productID, quantity, rawTransaction, success) => result = productID + " " + quantity + " " + success;
		PurchaseManager.onPurchaseSuccess = productID => announced = productID;
		GameGlobal.hasAds = true;

		PurchaseManager.PurchaseItem(GameGlobal.RemoveAdPurchaseID, 1, handler);
		Assert.Equal("FAILED 1 False", result);
		Assert.Equal("Purchase Cancelled", m_alert.m_titleLabel.text);
		Assert.StartsWith("Unable to complete purchase", m_alert.m_messageLabel.text);

		Unibiller.Pays = true;
		try
		{
			PurchaseManager.PurchaseItem(GameGlobal.RemoveAdPurchaseID, 1, handler);
			Assert.Equal("remove_ads 1 True", result);
			Assert.Equal("remove_ads", announced);
			Assert.Equal("Purchase Completed", m_alert.m_titleLabel.text);

			PurchaseManager.PurchaseItem(GameGlobal.RemoveAdPurchaseID, 1, handler);
			Assert.Equal("FAILED 1 False", result);
			Assert.Equal("Item already purchased", m_alert.m_titleLabel.text);
			Assert.StartsWith("It appears this item has already been purchased", m_alert.m_messageLabel.text);
		}
		finally
		{
			Unibiller.Pays = false;
		}

		// validateAdUpgrade goes from true to false once the restore clears hasAds. The restore
		// replays the one owned item, remove_ads, so the message counts "1 items".
		Assert.True(PurchaseManager.validateAdUpgrade());
		PurchaseManager.RestorePurchases();
		Assert.False(GameGlobal.hasAds);
		Assert.False(PurchaseManager.validateAdUpgrade());
		Assert.Equal("Items Restored", m_alert.m_titleLabel.text);
		Assert.Equal("1 items have been successfully restored.", m_alert.m_messageLabel.text);
	}

	[Fact]
	public void PurchaseItemFailsAtOnceForUnknownId()
	{
		string result = null;
		// The id is not in the inventory, so the handler gets success false and the alert box
		// stays hidden.
		PurchaseManager.PurchaseItem("unknown_item", 1, (productID, quantity, rawTransaction, success) => result = productID + " " + success);
		Assert.Equal("unknown_item False", result);
		Assert.False(m_alert.gameObject.activeSelf);
	}

	[Fact]
	public void AlertBoxButtonsSendCaptionAndClose()
	{
		Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
		// closeOnClick is false, so the box stays open after cancel, and "No" is sent to the
		// receiver's OnAnswer.
		AlertBoxDialog.ShowAlertBox(receiver.gameObject, "Quit", "Leave the game?", "Yes", "No", false, "OnAnswer");
		Assert.True(m_alert.gameObject.activeSelf);
		Assert.True(m_alert.m_cancelLabel.gameObject.activeSelf);
		m_alert.CancelClicked();
		Assert.Equal("No", receiver.m_answer);
		Assert.True(m_alert.gameObject.activeSelf);

		// This overload passes a null target with closeOnClick true, so OK closes the box and
		// sends nothing; the empty cancel text hides the cancel button.
		AlertBoxDialog.ShowAlertBox("Saved", "Your game was saved.", "OK", string.Empty);
		Assert.False(m_alert.m_cancelLabel.gameObject.activeSelf);
		m_alert.OkClicked();
		Assert.False(m_alert.gameObject.activeSelf);
		Assert.Equal("No", receiver.m_answer);
	}

	[Fact]
	public void PBInfoRaisesResumeOnlyAfterPause()
	{
		int resumes = 0;
		// The static handler is saved and put back in finally, so this test's counter does not
		// leak into other tests.
		Action saved = PBInfo.onResumeAfterPause;
		PBInfo.onResumeAfterPause = () => resumes++;
		try
		{
			PBInfo info = new GameObject("PBInfo").AddComponent<PBInfo>();
			// m_paused starts false, so a resume with no earlier pause raises nothing.
			info.OnApplicationPause(false);
			info.OnApplicationPause(true);
			Assert.Equal(0, resumes);
			info.OnApplicationPause(false);
			Assert.Equal(1, resumes);
		}
		finally
		{
			PBInfo.onResumeAfterPause = saved;
		}
	}

	/// <summary>
	/// SendMessage finds OnAnswer by reflection, which also searches non-public methods, so the
	/// private method is reached.
	/// </summary>
	private class Receiver : MonoBehaviour
	{
		public string m_answer;

		void OnAnswer(string answer)
		{
			m_answer = answer;
		}
	}
}
