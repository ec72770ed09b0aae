using UnityEngine;

// Game state that the purchase and screen scripts share.
public static class GameGlobal
{
	/// <summary>
	/// The remove-ads purchase id, as listed in Resources/unibillInventory.txt.
	/// </summary>
	public const string RemoveAdPurchaseID = "remove_ads";

	/// <summary>
	/// True while the game shows ads: until the remove-ads purchase is made or restored.
	/// </summary>
	public static bool hasAds = true;

	/// <summary>
	/// Run for each restored item other than the remove-ads purchase.
	/// </summary>
	public static EventDelegate OnRestoreItem;

	/// <summary>
	/// The remove-ads button, set by its owner.
	/// </summary>
	public static GameObject removeAdButton;

	/// <summary>
	/// Drops the ads and returns true for the remove-ads purchase; returns false for any other id.
	/// </summary>
	public static bool RestoreRemoveAdToken(string purchaseID)
	{
		if (purchaseID != RemoveAdPurchaseID)
		{
			return false;
		}
		hasAds = false;
		return true;
	}

	public static void EnableRemoveAdButton()
	{
		if (removeAdButton != null)
		{
			NGUITools.SetActive(removeAdButton, true);
		}
	}
}
