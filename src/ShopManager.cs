using System.Globalization;
using UnityEngine;
using Billing;

/// <summary>
/// The shop panel of the scene it is in, and the special offer's purchase through the app store.
/// </summary>
public class ShopManager : MonoBehaviour {

	public static ShopManager instance;

	public GameObject ShopPanel;

	void Awake(){

		instance = this;

	}//Awake...

	public void OpenShopPanel(){

		SoundManager.instance.PlayThisSound ("ButtonClick");
		ShopPanel.SetActive (true);

	}//OpenShopPanel...

	public void CloseShopPanel(){

		SoundManager.instance.PlayThisSound ("ButtonClick");
		ShopPanel.SetActive (false);

	}//CloseShopPanel...

	/// <summary>
	/// Only a paid purchase grants the coins of the offer on screen.
	/// </summary>
	public void BuySpecialOffer(){

		if (!Store.Purchase ("special_offer_" + Preferences.lastOfferNumber))
			return;

		Preferences.Credits += int.Parse (SpecialOfferScript.instance.currentOfferCoinsText.text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		SoundManager.instance.PlayThisSound ("CreditsUpdate");

		BE.BESetting.Gold.ChangeTo (Preferences.Credits);
		BE.BESetting.Save ();

		SpecialOfferScript.instance.purchaseCompleteParticle.SetActive (true);

	}//BuySpecialOffer...

}//ShopManager...
