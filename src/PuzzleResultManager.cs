/*
 * Shows the result of a puzzle stage: the perfect, clear or failed status, the step counts, the
 * best combo and the cubes left. It also builds the share text that PuzzleResultSocial reads.
 * SetScore takes the stage from CubeleCreateStrategy.i to fill that text and shows the Next button
 * only when the stage names a next stage. Again and Next restart play by storing the chosen
 * stage's text in PlayerPrefs and loading the Playing scene with a new persistent
 * CubeleCreateStrategy.
 */
using UnityEngine;

public class PuzzleResultManager : MonoBehaviour {
  public UILabel clear;

  public UILabel minSteps;

  public UILabel steps;
  public UILabel maxCombo;

  public UILabel restCube;

  public UIButton next;

  public static PuzzleResultManager i;

  /// <summary>
  /// The clear label's starting color, reused as the normal color of every label.
  /// </summary>
  Color c;


  string resultText;

  public string GetResultText() {
    return resultText;
  }

	// Use this for initialization
	void Start () {
    i = this;
    c = clear.color;
    // Random values fill the labels until the real score arrives. Their cubes left are never 0,
    // so they are no clear and report no achievement.
    SetScore(
       Random.Range(-9999999, 9999999),
       Random.Range(-9999999, 9999999),
       Random.Range(-9999999, 9999999),
       Random.Range(1, 9999999)
    );
	}

  private void SetClearFail( bool cleared, bool completed ) {
    if(cleared && completed) {
      clear.text = "P E R F E C T !";
      clear.color = Color.cyan;
      GooglePlayAchievement.PuzzleSolved();
    } else if(cleared) {
      clear.text = "C L E A R !";
      clear.color = c;
    } else {
      clear.text = "F A I L E D";
      clear.color = Color.red;
    }
  }
	
  public void SetScore( int minSteps, int steps, int maxCombo, int restCube ) {
    // A stage is cleared when no cubes remain, and perfect when it also took no more steps than
    // minSteps; with minSteps 5, 5 steps is perfect and 6 is only a clear.
    SetClearFail( restCube <= 0, ( minSteps >= steps ) );
    SetScore( minSteps, this.minSteps, c );
    SetScore( steps, this.steps, c );
    SetScore( maxCombo, this.maxCombo, c );
    SetScore( restCube, this.restCube, restCube > 0 ? Color.red : c );

    if(CubeleCreateStrategy.i != null && CubeleCreateStrategy.i.stage != null) {
      resultText = "I Played CUBELE TUME mode and " + (restCube <= 0 ? "solved" : "failed") + " Stage '" + CubeleCreateStrategy.i.stage.stageName + "'.";
      var nid = CubeleCreateStrategy.i.stage.nextStageId;
      if(nid != null && nid.Length > 0) {
        next.gameObject.SetActive( true );
      } else {
        next.gameObject.SetActive( false );
      }
    }
  }

  void SetScore( int val, UILabel l, Color col ) {

    // A leading space stands in for the minus sign, so 42 gives " 00000042" and -42 gives
    // "-00000042", both nine characters.
    l.text = ( val < 0 ? string.Empty : " " ) + string.Format("{0:D8}", val);
    l.color = col;
  }

  // For Again button.
  public void Again() {
    Load( CubeleCreateStrategy.i.stage.stageId );
  }

  /// <summary>
  /// PlayerPrefs is saved before the scene load so the stage text is already stored when Playing
  /// starts; DontDestroyOnLoad keeps the new CubeleCreateStrategy through the load.
  /// </summary>
  void Load( string stageId ) {
    TextAsset txt = (TextAsset)Resources.Load( stageId, typeof( TextAsset ) );
    PlayerPrefs.SetString( Commons.PREF_STAGE, txt.text );
    PlayerPrefs.Save();

    GameObject obj = new GameObject();
    obj.AddComponent<CubeleCreateStrategy>();
    DontDestroyOnLoad( obj );

    Application.LoadLevel("Playing");
  }
  public void Next() {
    var nid = CubeleCreateStrategy.i.stage.nextStageId;
    if(nid != null && nid.Length > 0) {
    	Load( nid );
    }
  }
}
