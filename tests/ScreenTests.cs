/*
 * Checks the screens and menus around the game and the stage data formats, again by starting a
 * scene through Play and issuing commands. The helpers turn state into one string that can be
 * compared: blocks and designer cubes as "Type x,y,z" with rounded coordinates, the live menu
 * buttons by name, and which of the four home panels are showing. Some tests write straight into
 * singletons such as HighScoreManager.i before a wait, so the scene shows the new values. The
 * splash test changes the static screen size and restores it in a finally block.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests {
	static string P( Vector3 v){
		// Rounding each coordinate keeps float drift out of the strings, e.g. (0.9999, -1.0001, 0)
		// prints as 1,-1,0.
		return (int)Math.Round( v.x) + "," + (int)Math.Round( v.y) + "," + (int)Math.Round( v.z);
	}

	static string Blocks(){
		return string.Join( " ", Play.All<Cubele>().Select( c => c.CubeType + " " + P( c.transform.localPosition)));
	}

	static string Design(){
		// Reads the designer holder's own list, so the order is that list's order, which UP, DW
		// and X change.
		return string.Join( " ", CubeleCubeHolder.i.cubes.Select( c => c.CubeType + " " + P( c.transform.localPosition)));
	}

	static string Menu(){
		return string.Join( " ", Play.All<MenuButton>().Select( b => b.name));
	}

	static string Page(){
		// Lists the shown panels in this fixed order, so one string names the current page.
		return string.Join( " ", new[]{ "HomePanel", "ScorePanel", "AboutPanel", "HelpPanel"}.Where( Play.Shown));
	}

	[Fact]
	public void SplashFitsAnIPadScreenThenOpensHome(){
		try {
			Screen.width = 768;
			Screen.height = 1024;
			Play.Start( "Splash");
			Play.Do( "wait 4.9");
			Transform s = Play.All<SplashAdjuster>()[0].transform;
			Assert.True( Vector3.Distance( new Vector3( 640, 1136, 1) * 1.42f, s.localScale) < 0.01f, "scale " + s.localScale);
			// The splash is scaled for the 768 by 1024 screen and moved down by half its height.
			Assert.Equal( -s.localScale.y / 2, s.localPosition.y);
			Assert.Equal( "Splash", Engine.sceneName);
			// Home opens between 4.9 and 5.1 seconds after the splash starts.
			Play.Do( "wait 0.2");
			Assert.Equal( "Home", Engine.sceneName);
		} finally {
			// Screen size is static and shared by every test, so it goes back to 640 by 1136 even
			// when an assert fails.
			Screen.width = 640;
			Screen.height = 1136;
		}
	}

	[Fact]
	public void HomePagesFollowTheMenuAndScoreShowsFormattedHighScores(){
		Play.Start( "Home");
		HighScoreManager h = HighScoreManager.i;
		// Set before the wait, so the score page shows these values when it opens.
		h.HighScore_Easy = 42;
		h.HighScore_Normal = 0;
		h.HighScore_Hard = 123456789;
		h.HighScore_Mugen = -1;
		Play.Do( "wait 0.1");
		Assert.Equal( "HomePanel|home score about", Page() + "|" + Menu());
		Play.Do( "click score");
		Assert.Equal( "ScorePanel|home about", Page() + "|" + Menu());
		// A space or minus, then at least eight digits: 42 gives " 00000042", -1 gives
		// "-00000001", and a nine-digit score stays whole.
		Assert.Equal( new[]{ " 00000042", " 00000000", " 123456789", "-00000001"},
			new[]{ Play.Text( "easy"), Play.Text( "normal"), Play.Text( "hard"), Play.Text( "mugen")});
		Play.Do( "click about");
		Assert.Equal( "AboutPanel|home help", Page() + "|" + Menu());
		Play.Do( "click help");
		Assert.Equal( "HelpPanel|home about", Page() + "|" + Menu());
		Play.Do( "click home");
		Assert.Equal( "HomePanel|home score about", Page() + "|" + Menu());
	}

	[Fact]
	public void ChaptersShowStageStatusPageAndLockUnboughtChapter(){
		Play.Start( "PuzzleStages");
		// With these hands the show command prints one hand as Cleared, two as ClearFailed and
		// none as NotCleared.
		HighScoreManager.i.SetTumeHands( "Stage1-1", 1);
		HighScoreManager.i.SetTumeHands( "Stage1-2", 2);
		Play.Do( "wait 0.1");
		Assert.Equal( "Chapter 1", Play.Text( "StageName"));
		Assert.Equal( "Stage1 Stage2 Stage3", string.Join( " ", Play.All<StageButton>().Select( b => b.name)));
		Assert.Contains( "Sprite Stage1/Cleared\nSprite Stage2/ClearFailed\nSprite Stage3/NotCleared\n", Play.Do( "show"));
		Assert.False( Play.Shown( "Lock") || Play.Shown( "Prev"));
		Play.Do( "click Next");
		Assert.Equal( "Chapter 2", Play.Text( "StageName"));
		// Unbought chapter 2 shows the lock, offers only Prev, hides Stage2 and refuses Stage1
		// with a message, staying on the stage list.
		Assert.True( Play.Shown( "Lock") && Play.Shown( "Prev") && !Play.Shown( "Next") && !Play.Shown( "Stage2"));
		Assert.Contains( "Stage1 is disabled", Play.Do( "click Stage1", "wait 0.1"));
		Assert.Equal( "PuzzleStages", Engine.sceneName);
		Play.Do( "click Prev");
		Assert.Equal( "Chapter 1", Play.Text( "StageName"));
		Assert.False( Play.Shown( "Lock"));
	}

	[Fact]
	public void PuzzleStageIsSolvedOrFailedAndAgainAndNextLoadStages(){
		Play.Start( "PuzzleStages");
		Play.Do( "wait 0.1", "click Stage1", "wait 4.2");
		Assert.Equal( "Two Rows", Play.Text( "StageName"));
		Assert.Equal( "Red -1,1,0 Blue -1,0,0 Red 0,0,0 Red 1,0,0 Blue 0,-1,0 Blue 1,-1,0", Blocks());
		Play.Slide( Play.Block( "Cubele-0"), Vector3.down, 1.2f);
		Play.Do( "wait 3");
		Assert.Equal( "P E R F E C T !", Play.Text( "clear"));
		// Solving in one slide stores 1 hand for Stage1-1.
		Assert.Equal( 1, HighScoreManager.i.GetTumeHands( "Stage1-1"));
		Play.Do( "click Again", "wait 4.2");
		Assert.Equal( 6, Play.All<Cubele>().Count);
		// Turning one blue green makes the same slide leave three blocks, which fails the stage.
		Play.Block( "Cubele-5").CubeType = Cubele.Type.Green;
		Play.Slide( Play.Block( "Cubele-0"), Vector3.down, 1.2f);
		Play.Do( "wait 3");
		Assert.Equal( "F A I L E D", Play.Text( "clear"));
		Assert.Equal( " 00000003", Play.Text( "restCube"));
		// Next loads the chapter's following stage.
		Play.Do( "click Next", "wait 4.2");
		Assert.Equal( "Falling Blue", Play.Text( "StageName"));
		Assert.Equal( "Red -1,1,0 Red 0,0,0 Red 1,0,0 Blue 0,1,0 Blue 0,-1,0 Blue 0,-2,0", Blocks());
	}

	[Fact]
	public void MenuBarRestartsAndLeavesTheGame(){
		Play.Start( "Home");
		Play.Do( "wait 0.1", "click PlayEasy", "wait 4.2");
		Assert.Equal( "restart home", Menu());
		Cubele old = Play.Block( "Cubele-0");
		// Restart destroys the old blocks, so the old reference tests false, and builds a fresh
		// 27-block cube.
		Play.Do( "click restart", "wait 4");
		Assert.False( old);
		Assert.Equal( 27, Play.All<Cubele>().Count);
		Assert.Equal( CubeleGameMaster.GameState.Default, CubeleGameMaster.i.State);
		Play.Do( "click home");
		Assert.Equal( "Home", Engine.sceneName);
		Play.Start( "PuzzleStages");
		Play.Do( "wait 0.1", "click Stage1", "wait 0.1");
		// Puzzle play offers back and restart, and back returns to the stage list; a design played
		// from the designer goes back to the designer.
		Assert.Equal( "back restart", Menu());
		Play.Do( "click back");
		Assert.Equal( "PuzzleStages", Engine.sceneName);
		Play.Start( "StageDesigner");
		Play.Do( "wait 0.1", "gui Red", "gui Play", "wait 0.1", "click back");
		Assert.Equal( "StageDesigner", Engine.sceneName);
	}

	[Fact]
	public void SharingAPuzzleResultOpensTwitterAndFacebook(){
		Play.Start( "PuzzleStages");
		Play.Do( "wait 0.1", "click Stage2", "wait 4.2");
		Play.Slide( Play.Block( "Cubele-0"), Vector3.down, 1.2f);
		Play.Do( "wait 4");
		// Spaces appear as %20 and the apostrophes around the stage name as %27; each click prints
		// the URL it would open.
		string text = "I%20Played%20CUBELE%20TUME%20mode%20and%20solved%20Stage%20%27Falling%20Blue%27.";
		Assert.Contains( "OpenURL: https://twitter.com/intent/tweet?text=" + text + "\n", Play.Do( "click Twitter"));
		Assert.Contains( "OpenURL: https://www.facebook.com/sharer/sharer.php?quote=" + text + "\n", Play.Do( "click Facebook"));
	}

	[Fact]
	public void ThemeChangesBackdropLabelAndCubesForTheNextGame(){
		Play.Start( "Home");
		Play.Do( "wait 0.1", "click Theme", "wait 0.1");
		CubeleThemeManager m = CubeleThemeManager.i;
		CubeleTheme night = m.themes[1];
		// A theme without materials colours each block by its type.
		m.themes[0].cubeMaterials = new Material[0];
		Play.Do( "gui default", "wait 1.5");
		Color[] plain = { Color.red, Color.green, Color.blue, Color.white};
		Assert.All( Play.All<Cubele>(), c => {
			Color k = plain[(int)c.CubeType];
			// The block keeps its type's plain colour, with alpha set to 200 of 255.
			k.a = 200f / 255f;
			Assert.Equal( k, c.GetComponent<Renderer>().sharedMaterial.color);
		});
		// A click while the last theme's blocks fly in replaces them without an error.
		Assert.DoesNotContain( "Exception", Play.Do( "gui default", "wait 1", "gui night", "wait 1.5"));
		Assert.Equal( "ThemeSelector", Engine.sceneName);
		// The night theme sets the backdrop texture and a yellow label, and carries over to the
		// Home title and the next game's blocks.
		Assert.Same( night.backdrop, m.backdrop.material.mainTexture);
		Assert.Equal( Color.yellow, m.label.color);
		Assert.Equal( 27, Play.All<Cubele>().Count);
		Assert.All( Play.All<Cubele>(), c => Assert.Contains( c.GetComponent<Renderer>().sharedMaterial.color, night.cubeMaterials.Select( x => x.color)));
		Play.Do( "gui Back To Home", "wait 0.1");
		Assert.Contains( "Label Title: CUBELE colour (1, 0.92, 0.02)\n", Play.Do( "show"));
		Play.Do( "click PlayEasy", "wait 4.2");
		Assert.All( Play.All<Cubele>(), c => Assert.Contains( c.GetComponent<Renderer>().sharedMaterial.color, night.cubeMaterials.Select( x => x.color)));
	}

	[Fact]
	public void DesignerBuildsSavesExportsAndPlaysADesign(){
		Play.Start( "StageDesigner");
		Play.Do( "wait 0.1", "gui Red", "gui Green", "gui Blue", "gui White");
		// Four cubes start at the origin. After > the X, Y and Z clicks move Red, and after > 2
		// they move Green.
		Play.Do( "gui >", "click XN", "click YP", "click ZN", "gui > 2", "click XP", "click XP", "click YN", "click ZP");
		Assert.Equal( "Red -1,1,-1 Green 2,-1,1 Blue 0,0,0 White 0,0,0", Design());
		// UP 2, DW 1 and X 4 reorder the list and drop White, leaving Blue, Red, Green.
		Play.Do( "gui UP 2", "gui DW 1", "gui X 4", "wait 0.1");
		Assert.Equal( "Blue 0,0,0 Red -1,1,-1 Green 2,-1,1", Design());
		Play.Do( "gui Centering");
		// Centering moves each cube one cell toward negative x.
		Assert.Equal( "Blue -1,0,0 Red -2,1,-1 Green 1,-1,1", Design());
		Play.Do( "gui Save", "gui Clear", "wait 0.1");
		Assert.Empty( Play.All<CubeleCube>());
		Play.Do( "gui Load", "wait 0.1");
		Assert.Equal( "Blue -1,0,0 Red -2,1,-1 Green 1,-1,1", Design());
		Assert.Equal( 3, Play.All<CubeleCube>().Count);
		// Export prints XML with each field as a string element; carriage returns are stripped so
		// the check holds for either line ending.
		Assert.Contains( "<string>Green</string>\n      <string>1</string>", Play.Do( "gui Export").Replace( "\r", ""));
		Play.Do( "gui Play", "wait 4.2");
		Assert.Equal( "StageDesigner_Playing", Engine.sceneName);
		Assert.Equal( "Blue -1,0,0 Red -2,1,-1 Green 1,-1,1", Blocks());
		Play.Do( "gui Load Design", "wait 4.2");
		// Load Design starts the normal Playing scene with the design's blocks.
		Assert.Equal( "Playing|Blue -1,0,0 Red -2,1,-1 Green 1,-1,1", Engine.sceneName + "|" + Blocks());
		Play.Do( "click back", "wait 0.1", "gui Play", "wait 0.1", "gui Design Stage");
		Assert.Equal( "StageDesigner", Engine.sceneName);
		Play.Do( "wait 0.1", "gui Play", "wait 0.1", "gui Play Default", "wait 4.2");
		Assert.Equal( "Playing", Engine.sceneName);
		// Play Default starts the normal game with all 64 blocks.
		Assert.Equal( 64, Play.All<Cubele>().Count);
	}

	[Fact]
	public void PuzzleResultVerdictsFollowRestCubesAndSteps(){
		Play.Start( "Playing");
		Play.Do( "wait 0.1");
		CubeleGameMaster.i.puzzleResultManager.gameObject.SetActive( true);
		Play.Do( "wait 0.1");
		PuzzleResultManager r = PuzzleResultManager.i;
		// Equal first and second arguments give PERFECT, a larger second gives CLEAR with it shown
		// as the steps, and a fourth of 1 gives FAILED with the rest shown in red.
		r.SetScore( 2, 2, 1, 0);
		Assert.Equal( "P E R F E C T !| 00000000", Play.Text( "clear") + "|" + Play.Text( "restCube"));
		r.SetScore( 2, 3, 1, 0);
		Assert.Equal( "C L E A R !| 00000003", Play.Text( "clear") + "|" + Play.Text( "steps"));
		Assert.Equal( Color.white, r.restCube.color);
		r.SetScore( 2, 1, 1, 1);
		Assert.Equal( "F A I L E D| 00000001", Play.Text( "clear") + "|" + Play.Text( "restCube"));
		Assert.Equal( Color.red, r.restCube.color);
	}

	[Fact]
	public void StageAndDesignXmlRoundTripAndBadRowsThrow(){
		Stage s = new Stage{ stageId = "S9", stageName = "Nine", minSteps = 3, nextStageId = "S10",
			cubes = new[]{ new[]{ "Red", "1", "-2", "0"}, new[]{ "White", "0", "0", "3"}}};
		// A stage written to text and read back keeps every field and cube row.
		Stage r = Stage.ToStage( Stage.ToString( s));
		Assert.Equal( "S9 Nine 3 S10", r.stageId + " " + r.stageName + " " + r.minSteps + " " + r.nextStageId);
		Assert.Equal( s.cubes, r.cubes);
		Play.Start( "StageDesigner");
		Play.Do( "wait 0.1", "gui Red", "click XP", "gui White", "click ZN");
		string xml = CubeleIO.CubeleCubesToString( CubeleCubeHolder.i.cubes);
		Play.Do( "gui Clear", "wait 0.1");
		// Rebuilding from the XML restores both cubes at their places.
		CubeleIO.StringToCubeleCubes( xml, LevelDesigner.i.prefab, CubeleCubeHolder.i);
		Play.Do( "wait 0.1");
		Assert.Equal( "Red 1,0,0 White 1,0,-1", Design());
		Assert.Equal( 2, Play.All<CubeleCube>().Count);
		// A non-numeric coordinate throws FormatException, and an unknown type name throws
		// ArgumentException.
		Assert.Throws<FormatException>( () => CubeleIO.StringToCubeleCubes( new[]{ new[]{ "Red", "one", "0", "0"}}, LevelDesigner.i.prefab, CubeleCubeHolder.i));
		Assert.Throws<ArgumentException>( () => CubeleIO.StringToCubeleCubes( new[]{ new[]{ "Pink", "0", "0", "0"}}, LevelDesigner.i.prefab, CubeleCubeHolder.i));
	}

	[Fact]
	public void PurchasedChapterHasNoLockAndItsStagesPlay(){
		Play.Start( "PuzzleStages");
		PurchasedItems p = PurchasedItems.Load();
		// Recording StageList2 as bought and saving it before the 0.1-second wait unlocks chapter
		// 2.
		p.purchasedItems.Add( "StageList2");
		p.Save();
		Play.Do( "wait 0.1", "click Next");
		Assert.Equal( "Chapter 2", Play.Text( "StageName"));
		Assert.False( Play.Shown( "Lock"));
		Play.Do( "click Stage1", "wait 4.2");
		Assert.Equal( "Two Layers", Play.Text( "StageName"));
	}
}
