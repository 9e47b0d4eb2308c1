/*
 * Runs the stage-select page, which shows the stages of one stage list and marks each button by
 * its saved result. The list is chosen by current as an index into stageListId. Start restores
 * current from the session, builds the page with Setup and routes every button's click to
 * StageButton here. Next and Prev move between lists, store current in the session and rebuild the
 * page. Picking a stage stores its text in PlayerPrefs and loads Playing with a persistent
 * CubeleCreateStrategy; with purchaseEnabled, a locked list that has not been purchased is covered
 * and its buttons disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : MonoBehaviour {

#pragma warning disable 618
  public static bool isProductDataLoaded = false;
#pragma warning restore 618

  public bool purchaseEnabled;

  StageButtons buttons;
  public  MenuBar menuBar;

  public string[] stageListId;
  /// <summary>
  /// Index into stageListId of the list on show; it is kept in the session, so coming back to this
  /// scene reopens the same list.
  /// </summary>
  int current;

  StageList currentStageList;

  public GameObject lockLayer;

  public UILabel stageName;
  public Transform buttonsTrans;
  public GameObject prevButton;
  public GameObject nextButton;

  // Use this for initialization
	void Start () {
    buttons = FindObjectOfType( typeof( StageButtons ) ) as StageButtons;

    if(SessionManager.Get().session.ContainsKey( Commons.SESSION_PUZZLE_STAGE_ID )) {
      print( SessionManager.Get().session[Commons.SESSION_PUZZLE_STAGE_ID] );
      // The stored value is unboxed as an int, so it must have been stored as an int, as Next and
      // Prev do.
      current = (int)SessionManager.Get().session[Commons.SESSION_PUZZLE_STAGE_ID];
    }

    Setup();

    menuBar.HideAllButtons();
    menuBar.ShowButton( "home", 1, gameObject, "Home" );

    // Play sounds
    BGMManager.i.PlayHome();

    // Pointing every button's message at this object makes a click reach the StageButton method
    // below.
    foreach( var s in buttons.buttons ) {
      var message = s.GetComponent<UIButtonMessage>();
      message.functionName = "StageButton";
      message.target = gameObject;
    }

    Debug.Log( "Requesting product data:" );
	}
  /// <summary>
  /// Each run reloads the list and every one of its stages from Resources.
  /// </summary>
  public void Setup() {
    var stages = new List<Stage>();
    print( stageListId[current] );
    TextAsset txt = (TextAsset)Resources.Load( stageListId[current], typeof( TextAsset ) );
    var stageList = CubeleIO.XMLToStageList( txt.text );

    foreach( var stageId in stageList.stageIds ) {
      TextAsset t = (TextAsset)Resources.Load( stageId, typeof( TextAsset ) );
      var s = Stage.ToStage( t.text );
      stages.Add( s );
    }

    // Links each stage to the one after it in the list; the last stage keeps whatever
    // Stage.ToStage set.
    for(int i = 0; i < stages.Count - 1; i++) {
      stages[i].nextStageId = stages[i + 1].stageId;
    }
    // Set Stage-list name.
    stageName.text = stageList.listName;

    // Set Stages.
    SetStageIds(stages.ToArray());

    if(purchaseEnabled) {
      PurchasedItems p = PurchasedItems.Load();
      // The list is locked out only when it is marked locked and its listId is not among the
      // purchased items; the button block is then moved back to z = 2.
      bool b = ( ! p.purchasedItems.Contains(stageList.listId)) 
                && stageList.locked; 
      lockLayer.SetActive( b );
      buttons.SetEnabled(!b);
      if( b  ) {
        buttonsTrans.transform.localPosition = new Vector3( 0, 0, 2 );
      } else {
        buttonsTrans.transform.localPosition = new Vector3( 0, 0, 0 );
      }
    } else {
      lockLayer.SetActive( false );
      buttons.SetEnabled(true);
    }
    currentStageList = stageList;
    if(purchaseEnabled) {
      // Each arrow shows only when another list exists in that direction.
      nextButton.SetActive( (current < stageListId.Length - 1) );
      prevButton.SetActive( (current > 0) );
    } else {
      nextButton.SetActive( false );
      prevButton.SetActive( false );
    }
  }
  public void Next() {
    if(current < stageListId.Length - 1) {
      current ++;
      SessionManager.Get().session[Commons.SESSION_PUZZLE_STAGE_ID] = current;
      Setup();
    }
  }
  public void Prev() {
    if(current > 0) {
      current --;
      SessionManager.Get().session[Commons.SESSION_PUZZLE_STAGE_ID] = current;
      Setup();
    }
  }

  public void Home() {
    Application.LoadLevel( "Home" );
  }

  /// <summary>
  /// Only logs whether the current locked list is already among the purchased items.
  /// </summary>
  public void LockClicked() {
    Debug.Log( string.Empty + currentStageList.listId );
    if(currentStageList.locked) {
      var pp = PurchasedItems.Load();
      if(pp.purchasedItems.Contains( currentStageList.listId )) {
        // Already bought this chapter.
        Debug.Log( "Already Purchased." );
      } else {
        Debug.Log( "Purchase!" );
      }
    }
  }

  public void RestoreClicked() {
    print( "RestoreClicked!" );
  }

  /// <summary>
  /// Stores the stage text and puzzle play mode before loading Playing, with a new
  /// CubeleCreateStrategy kept through the load.
  /// </summary>
  public void StageButton( GameObject source ) {
    var b = source.GetComponent<StageButton>();
    string stageId = b.stageId;
    Debug.Log( "Loading : " + stageId );
    TextAsset txt = (TextAsset)Resources.Load( stageId, typeof( TextAsset ) );
    
    Debug.Log( txt.text );
    SessionManager.Get().session[Commons.PLAYMODE] = Commons.PLAYMODE_PUZZLE;
    PlayerPrefs.SetString( Commons.PREF_STAGE, txt.text );
    PlayerPrefs.Save();

    GameObject obj = new GameObject();
    obj.AddComponent<CubeleCreateStrategy>();
    DontDestroyOnLoad( obj );

	  Application.LoadLevel("Playing");
  }

  /// <summary>
  /// Every button is reset to not cleared first; buttons past the number of stages are hidden, and
  /// stages past the number of buttons get no button.
  /// </summary>
  void SetStageIds( Stage[] ss ) {
    for(int i = 0; i < buttons.buttons.Length; i++) {
      buttons.buttons[i].SetNotCleared();
      if(i < ss.Length) {
        buttons.buttons[i].gameObject.SetActive( true );
        buttons.buttons[i].SetStageId( ss[i].stageId, ss[i].minSteps );
        buttons.buttons[i].label.enabled = true;
      } else {
        buttons.buttons[i].label.enabled = false;
        buttons.buttons[i].gameObject.SetActive( false );
      }
    }
  }
}
