using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ids of the purchased chapters, kept comma-joined in PlayerPrefs. Nothing stored means nothing
/// bought.
/// </summary>
public class PurchasedItems {
	const string PREF_PURCHASED = "PURCHASED_ITEMS";
	public List<string> purchasedItems = new List<string>();

	public static PurchasedItems Load(){
		PurchasedItems p = new PurchasedItems();
		string s = PlayerPrefs.GetString( PREF_PURCHASED);
		if( s.Length > 0) p.purchasedItems.AddRange( s.Split( ','));
		return p;
	}

	public void Save(){
		PlayerPrefs.SetString( PREF_PURCHASED, string.Join( ",", purchasedItems.ToArray()));
		PlayerPrefs.Save();
	}
}
