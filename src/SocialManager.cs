using UnityEngine;
using System;

/// <summary>
/// Opens the share page of a service with the text filled in.
/// </summary>
public class SocialManager {
	public static SocialManager i = new SocialManager();

	public void TwitterPost( string text){
		Application.OpenURL( "https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString( text));
	}

	public void FacebookPost( string text){
		Application.OpenURL( "https://www.facebook.com/sharer/sharer.php?quote=" + Uri.EscapeDataString( text));
	}
}
