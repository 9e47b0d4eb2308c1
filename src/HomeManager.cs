/*
 * Drives the home menu scene. It starts the home music, switches between the home, score, about
 * and help panels, and loads the play scenes after writing the chosen mode into the session. Each
 * panel method activates exactly one panel and rebuilds the menu bar with buttons that name this
 * object's panel methods. The three difficulty entries differ only in the level value stored in
 * the session. Score refreshes the high-score labels before showing its panel.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class HomeManager : MonoBehaviour {
	public MenuBar		menuBar;
	public GameObject	about;
	public GameObject	help;
	public GameObject	score;
	public GameObject	home;
	public UILabel 		easy;
	public UILabel		normal;
	public UILabel		hard;
	public UILabel		mugen;
	
	void Start () {
		BGMManager.i.PlayHome();
		Home();
	}
	
	/// <summary>
	/// Zero-pads to eight digits and prefixes a space on non-negative values, so they match the
	/// width of negatives, whose minus sign fills that spot. For example, 1234 gives " 00001234"
	/// and -5 gives "-00000005".
	/// </summary>
	string Format( long val){
		return (val < 0 ? string.Empty : " ") + string.Format( "{0:D8}", val);
	}
	
	public void UpdateView () {
		Debug.Log( "UpdateView()");
		easy.text = Format( HighScoreManager.i.HighScore_Easy);
		normal.text = Format( HighScoreManager.i.HighScore_Normal);
		hard.text = Format( HighScoreManager.i.HighScore_Hard);
		mugen.text = Format( HighScoreManager.i.HighScore_Mugen);
	}
	
	public void PlayEasy(){
		SessionManager.Get().session[ Commons.SESSION_LEVEL] = 3;
		SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_NORMAL;
		Application.LoadLevel( "Playing");
	}
	
	public void PlayNormal(){
		SessionManager.Get().session[ Commons.SESSION_LEVEL] = 4;
		SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_NORMAL;
		Application.LoadLevel( "Playing");
	}
	
	public void PlayHard(){
		SessionManager.Get().session[ Commons.SESSION_LEVEL] = 5;
		SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_NORMAL;
		Application.LoadLevel( "Playing");
	}
	
	public void Puzzle(){
		// Puzzle leaves the session level as it was and opens the stage list scene instead of
		// Playing.
		SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_PUZZLE;
		Application.LoadLevel( "PuzzleStages");
	}
	
	public void TimeAttack(){
		SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_TIMEATTACK;
		Application.LoadLevel( "Playing");
	}

	public void Theme(){
		// Stores the same time-attack mode as TimeAttack, but loads the theme selector.
		SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_TIMEATTACK;
		Application.LoadLevel( "ThemeSelector");
	}
	
	public void Home(){
		home.SetActive( true);
		about.SetActive( false);
		help.SetActive( false);
		score.SetActive( false);
		menuBar.HideAllButtons();
		menuBar.ShowButton( "home", 1, gameObject, "Home");
		menuBar.ShowButton( "score", 2, gameObject, "Score");
		menuBar.ShowButton( "about", 3, gameObject, "About");
	}

	public void Score(){
		UpdateView();
		home.SetActive( false);
		about.SetActive( false);
		help.SetActive( false);
		score.SetActive( true);
		menuBar.HideAllButtons();
		// Slots stay fixed: home 1, score or help 2, about 3. Score, About and Help each leave out
		// their own button.
		menuBar.ShowButton( "home", 1, gameObject, "Home");
		menuBar.ShowButton( "about", 3, gameObject, "About");
	}
	
	public void About(){
		home.SetActive( false);
		about.SetActive( true);
		help.SetActive( false);
		score.SetActive( false);
		menuBar.HideAllButtons();
		menuBar.ShowButton( "home", 1, gameObject, "Home");
		menuBar.ShowButton( "help", 2, gameObject, "Help");
	}
	
	public void Help(){
		home.SetActive( false);
		about.SetActive( false);
		help.SetActive( true);
		score.SetActive( false);
		menuBar.HideAllButtons();
		menuBar.ShowButton( "home", 1, gameObject, "Home");
		menuBar.ShowButton( "about", 3, gameObject, "About");
	}
}
