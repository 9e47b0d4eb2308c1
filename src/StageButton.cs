/*
 * Shows a stage button's clear state by enabling exactly one of three sprites. SetStageId reads
 * the stored hand count for the stage from HighScoreManager and compares it with the stage's
 * minimum.
 */
using UnityEngine;

public class StageButton : MonoBehaviour {

  public enum Status {
    NotCleared,
    FailedCleared,
    Cleared,
  }
  
  public UILabel label;
  public UIButtonMessage message;

  public UISlicedSprite cleared;
  public UISlicedSprite notCleared;
  public UISlicedSprite clearFailed;

  public string stageId;

  void Awake() {
    cleared.enabled = false;
    notCleared.enabled = true;
    clearFailed.enabled = false;
  }

  public void SetNotCleared() {
    SetCleared ( Status.NotCleared );
  }
  public void SetCleared ( Status status ) {
    switch (status) {
    case Status.NotCleared:
      cleared.enabled = false;
      notCleared.enabled = true;
      clearFailed.enabled = false;
      break;
    case Status.FailedCleared:
      cleared.enabled = false;
      notCleared.enabled = false;
      clearFailed.enabled = true;
      break;
    case Status.Cleared:
      cleared.enabled = true;
      notCleared.enabled = false;
      clearFailed.enabled = false;
      break;
    }
  }
  /// <summary>
  /// A stage with the not-cleared marker stays NotCleared; otherwise hands at or under minHands
  /// mean Cleared and more mean FailedCleared, so minHands 5 with 7 stored hands gives
  /// FailedCleared.
  /// </summary>
  public void SetStageId( string stageId, int minHands ) {
    this.stageId = stageId;
    var val = HighScoreManager.i.GetTumeHands( stageId );
    if( val == Commons.TUME_NOT_CLEARED_HANDS ) {
      SetCleared( Status.NotCleared );
    } else {
      if( val <= minHands ) {
        SetCleared( Status.Cleared );
      } else {
        SetCleared( Status.FailedCleared );
      }
    }
  }
}
