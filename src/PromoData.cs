/*
 * Serializable record of a promo code, its value, and its used flag.
 */
using UnityEngine;



[System.Serializable]
public class PromoData {

	public string promoCode;
	public long promoValue;
	public bool isUsed;

}// PromoData...
