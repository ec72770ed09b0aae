// The start: plays the engine's part as an Android player would, and uses the scripts as the game
// does. It prints what the scripts computed.
using System;
using AudioApp;
using UnityEngine;

// Each component gets its own new GameObject, and AddComponent runs the component's Awake before
// returning it. For AlertBoxDialog, that Awake makes the box the static target of ShowAlertBox and
// hides it straight away.
T Create<T>(string name) where T : Component, new()
{
	return new GameObject(name).AddComponent<T>();
}

// An inactive box means nothing showed an alert since the last OK. Pressing OK closes a box that
// was shown with closeOnClick set, so the next check starts from a hidden box.
void PrintAlert(AlertBoxDialog box)
{
	if (!box.gameObject.activeSelf)
	{
		Console.WriteLine("No alert shown");
		return;
	}
	Console.WriteLine("Alert: " + box.m_titleLabel.text + " - " + box.m_messageLabel.text);
	box.OkClicked();
}

Application.platform = RuntimePlatform.Android;
// The box must exist before any purchase call, because ShowAlertBox writes through the static box
// that Awake sets; its four labels are filled in before anything can show it.
AlertBoxDialog alert = Create<AlertBoxDialog>("AlertBox");
alert.m_titleLabel = Create<UILabel>("Title");
alert.m_messageLabel = Create<UILabel>("Message");
alert.m_okLabel = Create<UILabel>("OK");
alert.m_cancelLabel = Create<UILabel>("Cancel");
// The button starts inactive, so the printed state can only be true if something turned it on
// during CreatePurchaseManager or Start.
GameGlobal.removeAdButton = new GameObject("RemoveAdButton");
GameGlobal.removeAdButton.SetActive(false);
PBInfo pbInfo = Create<PBInfo>("PBInfo");

PurchaseManager.CreatePurchaseManager();
PurchaseManager.instance.Start();
Console.WriteLine("Remove-ads button active: " + GameGlobal.removeAdButton.activeSelf);

// The first id is in the inventory but fails as cancelled while Unibiller.Pays stays false. The
// tests expect the unknown id to fail at once with no alert shown.
foreach (string id in new string[] { GameGlobal.RemoveAdPurchaseID, "unknown_item" })
{
	PurchaseManager.PurchaseItem(id, 1, (productID, quantity, rawTransaction, success) =>
		Console.WriteLine("Purchase of " + id + ": handler got " + productID + ", success " + success));
	PrintAlert(alert);
}

PurchaseManager.RestorePurchases();
PrintAlert(alert);

// PBInfo raises onResumeAfterPause only when a pause of true is followed by false.
pbInfo.OnApplicationPause(true);
pbInfo.OnApplicationPause(false);
Console.WriteLine("Purchases enabled after resume: " + PurchaseManager.instance.purchasesEnabled);

// The handler is subscribed before the thumbnails exist, so each ThumbnailClicked below reaches
// it.
EventManager.OnLoadResource += res => Console.WriteLine("Resource handed on: " + res.GetName());
// Rain is locked and Ocean is not; an image counts as found only for a .png or .jpg of that name
// under Resources beside the program.
foreach (AudioResource res in new AudioResource[] { new AudioResource("Rain", "rain", true), new AudioResource("Ocean", "ocean", false) })
{
	Thumbnail thumbnail = Create<Thumbnail>("Thumbnail");
	thumbnail.m_label = Create<UILabel>("Label");
	thumbnail.m_texture = Create<UITexture>("Texture");
	thumbnail.m_lockIcon = Create<UITexture>("LockIcon");
	thumbnail.CreateThumbnail(res);
	Console.WriteLine("Thumbnail " + thumbnail.m_label.text + ": image " + (thumbnail.m_texture.mainTexture != null ? "found" : "not found") + ", lock icon " + (thumbnail.m_lockIcon.gameObject.activeSelf ? "shown" : "hidden"));
	thumbnail.ThumbnailClicked();
}
