using UnityEngine;

/// <summary>
/// Buys the product that unlocks fighters 11 to 15. A paid answer saves PlayerPrefs "PurchasedItem"
/// = 1 and unlocks them on the fighter screen; an unpaid one unlocks nothing.
/// </summary>
public class InAppPurchaseScript : MonoBehaviour {

		public CharacterSelectionScript characterSelectionScript;

		public void InitializeProduct(){

			if (InAppBilling.Purchase ("unlock_characters_11_15")) {
				PlayerPrefs.SetInt ("PurchasedItem", 1);
				characterSelectionScript.OnPurchaseSuccess ();
			} else {
				DEBUG.Log ("purchase not paid");
			}
		}
}
