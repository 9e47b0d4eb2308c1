/*
 * Displays the final score breakdown of a normal game and builds the share text that ScoreSocial
 * reads. Start fills the labels with random placeholders until real values arrive.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
  public UILabel time;
  public UILabel combo;
  public UILabel restCube;
  public UILabel totalScore;
  public UILabel highScore;

  public static ScoreManager i;

  Color c;

  string resultText;

  public string GetResultText() {
    return resultText;
  }

	// Use this for initialization
	void Start () {
    i = this;
    c = time.color;
    SetScore(
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999)
    );
	}

  /// <summary>
  /// Only time, score, restCubeScore, totalScore and highScore go on labels, and the combo label
  /// shows score. t, combo, chain and restCube appear only in the text, whose difficulty word comes
  /// from CubeleGameMaster.i.num (3, 4 or 5).
  /// </summary>
  public void SetScore(
      int t, int time, int combo, int chain,
      int restCube, int score, int restCubeScore, int totalScore,
      long highScore ) {
    SetScore( time, this.time );
    SetScore( score, this.combo );
    SetScore( restCubeScore, this.restCube ); 
    SetScore( totalScore, this.totalScore );
    SetScore( highScore, this.highScore );
    string diff = string.Empty;
    if(CubeleGameMaster.i.num == 3) {
      diff = "EASY";
    } else if(CubeleGameMaster.i.num == 4) {
      diff = "NORMAL";
    } else if(CubeleGameMaster.i.num == 5) {
      diff = "HARD";
    }
    resultText = "I Played CUBELE " + diff + " and scored " + totalScore + ". Finished in " + t + " seconds. " + restCube + " cubes remaining.  Max " + combo + " combos. Max " + chain + " chians.";
  }

  /// <summary>
  /// Negative values turn red; the leading space keeps non-negative values as wide as negative
  /// ones.
  /// </summary>
  void SetScore( long val, UILabel l ) {
    l.text = ( val < 0 ? string.Empty : " " ) + string.Format("{0:D8}", val);
    if( val < 0 ) {
      l.color = Color.red;
    } else {
      l.color = c;
    }
  }
}
