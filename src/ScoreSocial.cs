/*
 * Shares the normal-game result text from ScoreManager.i to Twitter or Facebook through
 * SocialManager.i, and logs each call first.
 */
using UnityEngine;

public class ScoreSocial : MonoBehaviour {

  public string GetText() {
    return ScoreManager.i.GetResultText();
  }

  public void TwitterCalled() {
    Debug.Log( string.Empty + this + "#TwitterCalled");
    SocialManager.i.TwitterPost( GetText() );
  }
  
  public void FacebookCalled() {
    Debug.Log( string.Empty + this + "#FacebookCalled");
    SocialManager.i.FacebookPost( GetText() );
  }
}
