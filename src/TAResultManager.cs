/*
 * Displays the results of the endless mode, builds the share text that TAResultSocial reads and
 * reports round achievements. Start shows random placeholders until real values arrive.
 */
using UnityEngine;

public class TAResultManager : MonoBehaviour {
  public UILabel cube;

  public UILabel restCube;
  public UILabel maxCombo;
  public UILabel maxChain;
  public UILabel round;
  public UILabel score;

  public static TAResultManager i;

  Color c;

  string resultText;

  public string GetResultText() {
    return resultText;
  }

	// Use this for initialization
	void Start () {
    i = this;
    c = cube.color;
    SetScore(
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999),
      Random.Range(-9999999, 9999999)
    );
	}

  /// <summary>
  /// Each call writes all six labels, passes round to GooglePlayAchievement.CubeleRound and
  /// rebuilds the share text.
  /// </summary>
  public void SetScore(
      int cube, int restCube, int maxCombo, int maxChain,
      int round, int score ) {
    SetScore( cube, this.cube );
    SetScore( restCube, this.restCube );
    SetScore( maxCombo, this.maxCombo );
    SetScore( maxChain, this.maxChain );
    SetScore( round, this.round );
    SetScore( score, this.score );
    GooglePlayAchievement.CubeleRound( round );
    resultText = "I Played CUBELE MUGEN mode " + round + " rounds and scored " + score + ". Removed " + cube + " cubes.  Max " + maxCombo + " combos. Max " + maxChain + " chians.";
  }

  /// <summary>
  /// Negative values show red; the leading space keeps non-negative values as wide as negative
  /// ones.
  /// </summary>
  void SetScore( int val, UILabel l ) {
    l.text = ( val < 0 ? string.Empty : " " ) + string.Format("{0:D8}", val);
    if( val < 0 ) {
      l.color = Color.red;
    } else {
      l.color = c;
    }
  }
}
