/*
 * Drives the whole game through Play as a player would, then checks the board and the master's
 * counters after each stretch of simulated time. Each test starts a scene afresh and waits a fixed
 * number of seconds for the blocks to fly in. Only then does it reshape the board with the
 * helpers, which reach straight into the live master's block list. Face, Retype and Keep therefore
 * have to run after StartEasy or an explicit wait. Retype or explicitly set types are what make
 * the later removals predictable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// A property, not a cached field, so it reads whichever master the scene that Play last
	/// started holds.
	/// </summary>
	static CubeleGameMaster GM { get { return CubeleGameMaster.i; } }

	/// <summary>
	/// Play.Block gives null for a removed block, so this throws instead of returning a position.
	/// </summary>
	static Vector3 P( string name){
		return Play.Block( name).transform.localPosition;
	}

	// Front faces toward the camera, so a local axis is a screen axis.
	static void Face(){
		BackGround.target.transform.rotation = Quaternion.identity;
	}

	// Face neighbours always differ: (x + y + z) mod 4.
	static void Retype(){
		foreach( Cubele c in GM.cubeleList){
			Vector3 v = c.transform.localPosition;
			// Rounding first keeps float drift out of the sum, and the second modulo brings
			// negatives into range: (-1, 0, -1) sums to -2, -2 % 4 is -2 in C#, plus 4 gives 2.
			c.CubeType = (Cubele.Type)(((int)Math.Round( v.x + v.y + v.z) % 4 + 4) % 4);
		}
	}

	static void Keep( params string[] names){
		// Loops over a copy because the list shrinks as blocks are removed.
		foreach( Cubele c in GM.cubeleList.ToArray()){
			if( Array.IndexOf( names, c.name) < 0){
				GM.cubeleList.Remove( c);
				// The block is dropped from the master's list as well as destroyed, so that list
				// holds only the kept blocks. DestroyImmediate removes it before the next command
				// runs.
				UnityEngine.Object.DestroyImmediate( c.gameObject);
			}
		}
	}

	static int SameNeighbours( Cubele c){
		// The 1.1 limit catches face neighbours at distance 1 but not edge neighbours at about
		// 1.41.
		return Play.All<Cubele>().FindAll( o => o.CubeType == c.CubeType && Vector3.Distance( o.transform.localPosition, c.transform.localPosition) < 1.1f && o != c).Count;
	}

	static int Num( string label){
		// int.Parse accepts the labels' leading space or minus, so " 00000030" gives 30.
		return int.Parse( Play.Text( label));
	}

	static void StartEasy(){
		Play.Start( "Home");
		// 4.1 seconds covers Ready, Go and the fly-in of the 27-block easy cube, before Face
		// straightens it.
		Play.Do( "click PlayEasy", "wait 4.1");
		Face();
	}

	[Fact]
	public void EndlessGameBuildsCubeOfItsSizeAfterReadyAndGoThenBlocksFlyIn(){
		// Timeline: Ready at 1 s, Go! at 2.5 s, all 64 blocks present at 3.2 s, settled in the
		// Default state at 4.1 s.
		Play.Start( "Home");
		Play.Do( "click PlayNormal", "wait 1");
		Assert.Equal( "Playing", Engine.sceneName);
		Assert.Equal( "Ready", Play.Text( "Popup"));
		Assert.Empty( Play.All<Cubele>());
		Play.Do( "wait 1.5");
		Assert.Equal( "Go!", Play.Text( "Popup"));
		Play.Do( "wait 0.7");
		List<Cubele> all = Play.All<Cubele>();
		Assert.Equal( 64, all.Count);
		List<Vector3> from = all.ConvertAll( c => c.transform.localPosition);
		Play.Do( "wait 0.9");
		Assert.Equal( CubeleGameMaster.GameState.Default, GM.State);
		HashSet<Vector3> places = new HashSet<Vector3>();
		foreach( Cubele c in all){
			Vector3 v = c.transform.localPosition;
			// Each block started at three times its final place, e.g. one ending at (1, -2, 0) was
			// at (3, -6, 0).
			Assert.Equal( v * 3, from[all.IndexOf( c)]);
			places.Add( v);
			// Whole numbers from -2 to 1 on each axis give exactly 4 × 4 × 4 cells, which the 64
			// distinct places fill.
			Assert.True( v == new Vector3( Mathf.Round( v.x), Mathf.Round( v.y), Mathf.Round( v.z)) && Mathf.Max( v.x, v.y, v.z) <= 1 && Mathf.Max( -v.x, -v.y, -v.z) <= 2, c.name + " at " + v);
			// Any three joined blocks include one with two neighbours, so this proves the start
			// holds no ready-made group of three.
			Assert.True( SameNeighbours( c) < 2, c.name + " touches two of its colour");
		}
		Assert.Equal( 64, places.Count);
		// A large gravity area: a block may have three of each colour in range, and the colour check still ends.
		GM.gravityArea = 1.5f;
		// Runs on a background thread joined with a 20-second limit, so a colour check that never
		// ends fails the test instead of stalling the run. IsBackground keeps such a thread from
		// holding the process open.
		System.Threading.Thread run = new System.Threading.Thread( () => Play.Do( "click restart", "wait 11")){ IsBackground = true};
		run.Start();
		Assert.True( run.Join( 20000), "the colour check hangs");
		Assert.Equal( 64, Play.All<Cubele>().Count);
	}

	[Fact]
	public void DraggingBackgroundTurnsCubeAndFlickKeepsTurningSlowingDown(){
		Play.Start( "Playing");
		Play.Do( "wait 4.1");
		Func<Vector3> at = () => Play.Block( "Cubele-0").transform.position;
		Vector3 a = at();
		// Pressing at pixel (40, 80) grabs the background, and Cubele-0's world position shows how
		// far the cube turned.
		Play.Do( "press 40 80", "move 60 0");
		Assert.True( Vector3.Distance( a, at()) > 0.5f, "the drag turns the cube");
		// Releasing in a later Do, with no move just before it, gives no flick, so the cube stays
		// put.
		Play.Do( "release");
		a = at();
		Play.Do( "wait 1");
		Assert.Equal( a, at());
		// Press, a 250-pixel move and release in one Do make a flick. Movement over two 0.2-second
		// windows a second apart must be non-zero and shrinking, and six seconds on it has
		// stopped.
		Play.Do( "press 40 80", "move 250 0", "release");
		a = at();
		Play.Do( "wait 0.2");
		float first = Vector3.Distance( a, at());
		Play.Do( "wait 1");
		a = at();
		Play.Do( "wait 0.2");
		float later = Vector3.Distance( a, at());
		Assert.True( later > 0 && later < first, "turning on after the flick, slower: " + first + " then " + later);
		Play.Do( "wait 6");
		a = at();
		Play.Do( "wait 1");
		Assert.Equal( a, at());
	}

	[Fact]
	public void DraggingBlockSlidesItsRowPushingOthersSnapsAndCountsStep(){
		StartEasy();
		// With no three alike, the slide only moves blocks and removes none.
		Retype();
		Play.Do( "press Cubele-3", Play.Move( Play.Block( "Cubele-3"), Vector3.right, 0.6f));
		Assert.True( P( "Cubele-3").x > -0.8f && P( "Cubele-3").x < -0.2f, "follows the pointer");
		// Cubele-12, next in the row, is pushed to stay exactly one unit ahead.
		Assert.Equal( P( "Cubele-3").x + 1, P( "Cubele-12").x, 3);
		// A total of 1.2 units snaps on release to the next cell, moving the row from x = -1, 0, 1
		// to 0, 1, 2 for one step.
		Play.Do( Play.Move( Play.Block( "Cubele-3"), Vector3.right, 0.6f), "release", "wait 1");
		Assert.Equal( new Vector3( 0, 0, -1), P( "Cubele-3"));
		Assert.Equal( new Vector3( 1, 0, -1), P( "Cubele-12"));
		Assert.Equal( new Vector3( 2, 0, -1), P( "Cubele-21"));
		Assert.Equal( 1, GM.steps);
		Assert.Equal( 27, Play.All<Cubele>().Count);
		// A 20-unit drag ends with the row where it was and no step counted.
		Play.Do( "press Cubele-3", Play.Move( Play.Block( "Cubele-3"), Vector3.right, 20), "release", "wait 1");
		Assert.Equal( new Vector3( 0, 0, -1), P( "Cubele-3"));
		Assert.Equal( new Vector3( 2, 0, -1), P( "Cubele-21"));
		Assert.Equal( 1, GM.steps);
		// A press on a face seen too obliquely is refused and counts no step.
		BackGround.target.transform.rotation = Quaternion.Euler( new Vector3( 0, 78, 0));
		Cubele b = Play.Block( "Cubele-0");
		// Screen pixel of the middle of Cubele-0's local -z face, turned 78 degrees away from the
		// camera.
		Vector3 p = Camera.main.WorldToScreenPoint( b.transform.position + b.transform.rotation * new Vector3( 0, 0, -0.5f));
		// Invariant formatting keeps a dot as the decimal separator in any culture.
		Assert.Contains( "Start Moving:Cubele-0", Play.Do( FormattableString.Invariant( $"press {p.x} {p.y}"), "release", "wait 1"));
		Assert.Equal( 1, GM.steps);
	}

	[Fact]
	public void SlideThatJoinsThreeRemovesThemAndLoneBlockFallsIntoChain(){
		Play.Start( "PuzzleStages");
		Play.Do( "wait 0.1", "click Stage2", "wait 4.1");
		Face();
		// Sliding Cubele-0 down joins three, which swell and vanish; Cubele-3 then falls one cell
		// and joins a second group.
		Play.Slide( Play.Block( "Cubele-0"), Vector3.down, 1.2f);
		Play.Do( "wait 0.3");
		Assert.True( Play.Block( "Cubele-0").transform.localScale.x > 1.1f, "swells");
		Assert.Equal( new Vector3( 0, 1, 0), P( "Cubele-3"));
		Play.Do( "wait 0.6");
		Assert.Null( Play.Block( "Cubele-1"));
		Assert.Equal( Vector3.zero, P( "Cubele-3"));
		Play.Do( "wait 2");
		Assert.Empty( Play.All<Cubele>());
		Assert.Equal( 2, GM.maxChain);
		Assert.Equal( 1, GM.maxCombo);
		// Each removal scores 10 per block times its chain number: 3 blocks at chain 1 plus 3 at
		// chain 2 is 30 + 60 = 90.
		Assert.Equal( 10 * 3 * 1 + 10 * 3 * 2, GM.score);
	}

	[Fact]
	public void EndlessGameEndShowsScoreAndKeepsHighScoreOnHomeScorePage(){
		StartEasy();
		Keep( "Cubele-6", "Cubele-12", "Cubele-21", "Cubele-9");
		Play.Block( "Cubele-9").CubeType = Cubele.Type.Green;
		foreach( string n in new[]{ "Cubele-6", "Cubele-12", "Cubele-21"}) Play.Block( n).CubeType = Cubele.Type.Red;
		// One slide clears the three reds and leaves only the green, which ends the game.
		Play.Slide( Play.Block( "Cubele-6"), Vector3.down, 1.2f);
		Play.Do( "wait 3");
		Assert.True( Play.Shown( "ScorePanel"));
		Assert.Equal( " 00000030", Play.Text( "combo"));
		Assert.Equal( "-00000100", Play.Text( "restCube"));
		Assert.InRange( Num( "time"), 2900, 3000);
		string total = Play.Text( "totalScore");
		// The total is the time bonus plus the 30 from the combo line, minus 100 for the one block
		// left.
		Assert.Equal( Num( "time") + 30 - 100, int.Parse( total));
		Assert.Equal( total, Play.Text( "highScore"));
		Play.Do( "click home", "wait 0.1", "click score");
		Assert.Equal( "Home", Engine.sceneName);
		Assert.Equal( total, Play.Text( "easy"));
	}

	[Fact]
	public void TimeAttackRunsClockRoundsToolsRainbowAndResult(){
		Play.Start( "Home");
		Play.Do( "click TimeAttack", "wait 1");
		// The clock reads 00:58 after 4.1 s and 01:08 once AddTime is used, whose count then drops
		// to 0.
		Assert.Equal( "01:00:00", Play.Text( "TimeDisplay"));
		Play.Do( "wait 4.1");
		Assert.StartsWith( "00:58:", Play.Text( "TimeDisplay"));
		Play.Do( "click AddTime");
		Assert.StartsWith( "01:08:", Play.Text( "TimeDisplay"));
		Assert.Equal( "0", Play.Text( "AddTime"));
		Face();
		Retype();
		Cubele hit = GM.cubeleList.Find( c => c.transform.localPosition == new Vector3( 0, 0, -2));
		List<string> gone = GM.cubeleList.FindAll( c => Vector3.Distance( c.transform.localPosition, hit.transform.localPosition) < 1.1f).ConvertAll( c => c.name);
		// (0, 0, -2) lies in the middle of a face, so it has five neighbours at distance 1 and the
		// bomb takes six blocks, leaving 58.
		Assert.Equal( 6, gone.Count);
		Play.Do( "click Bom", "press " + hit.name, "release", "wait 1");
		Assert.Equal( "0", Play.Text( "Bom"));
		Assert.All( gone, n => Assert.Null( Play.Block( n)));
		Assert.Equal( 58, Play.All<Cubele>().Count);
		List<Cubele> rest = GM.cubeleList.GetRange( 0, 9);
		Keep( rest.ConvertAll( c => c.name).ToArray());
		// k / 2 gives types 0, 0, 1, 1, 2, 2, 3, so no three of the first seven share a type.
		for( int k = 0; k < 7; k++) rest[k].CubeType = (Cubele.Type)(k / 2);
		// The unpressed rainbow is still there when the round ends.
		rest[7].CubeType = rest[8].CubeType = Cubele.Type.Rainbow;
		Play.Do( "press " + rest[8].name, "release", "wait 0.4");
		Assert.All( rest, c => Assert.Equal( c.CubeType == rest[8].CubeType, c.transform.localScale.x > 1.1f));
		Play.Do( "wait 3");
		Assert.Equal( 64, Play.All<Cubele>().Count);
		Assert.Equal( 2, GM.round);
		// The 65-second wait outlasts the roughly 63 seconds left on the clock, so the result
		// panel appears.
		Play.Do( "wait 65");
		Assert.True( Play.Shown( "TAResultPanel"));
		Assert.Equal( " 00000002", Play.Text( "round"));
		Assert.Equal( " 00000064", Play.Text( "restCube"));
		Assert.Equal( 9, Num( "cube"));
		long score = GM.score;
		Assert.Equal( score, Num( "score"));
		Play.Do( "click home", "wait 0.1", "click score");
		Assert.Equal( string.Format( " {0:D8}", score), Play.Text( "mugen"));
	}

	[Fact]
	public void TouchPressDragAndLiftSlidesRowAsMouseDoes(){
		// The touch flag switches the platform to Android, so press, move and release arrive as
		// touches and must still slide the row one cell for one step.
		Play.Start( "Home", true);
		Play.Do( "click PlayEasy", "wait 4.1");
		Face();
		Retype();
		Play.Slide( Play.Block( "Cubele-0"), Vector3.up, 1.2f);
		Play.Do( "wait 1");
		Assert.Equal( new Vector3( -1, 0, -1), P( "Cubele-0"));
		Assert.Equal( new Vector3( -1, 2, -1), P( "Cubele-6"));
		Assert.Equal( 1, GM.steps);
	}

	[Fact]
	public void TutorialBuildsLayoutAndItsSlideClearsGroup(){
		Play.Start( "Tutorial");
		Play.Do( "wait 4.1");
		string layout = string.Empty;
		foreach( Cubele c in Play.All<Cubele>()) layout += c.name + " " + c.CubeType + " " + c.transform.localPosition + "; ";
		Assert.Equal( "Cubele-0 Red (-1.0, 1.0, 0.0); Cubele-1 Green (-1.0, 0.0, 0.0); Cubele-2 White (-1.0, -1.0, 0.0); Cubele-3 Red (0.0, 0.0, 0.0); Cubele-4 Red (1.0, 0.0, 0.0); Cubele-5 Blue (0.0, -1.0, 0.0); Cubele-6 Green (1.0, -1.0, 0.0); ", layout);
		Face();
		Play.Slide( Play.Block( "Cubele-0"), Vector3.down, 1.2f);
		Play.Do( "wait 2");
		Assert.Equal( 4, Play.All<Cubele>().Count);
		Assert.DoesNotContain( Play.All<Cubele>(), c => c.CubeType == Cubele.Type.Red);
		Assert.True( Play.Shown( "ScorePanel"));
		Play.Do( "click home", "click score");
		// Finishing the tutorial leaves the normal high score at zero.
		Assert.Equal( " 00000000", Play.Text( "normal"));
	}

	[Fact]
	public void CubeleReleaseRoundsHalfAwayFromZeroAndRowStaysInPlayArea(){
		StartEasy();
		Play.Do( "press Cubele-21", Play.Move( Play.Block( "Cubele-21"), Vector3.right, 3.65f));
		float x = P( "Cubele-21").x;
		// 3.65 units puts Cubele-21 between 3.5 and 4; a further unit leaves it unchanged, so 4 is
		// the edge.
		Assert.InRange( x, 3.5f, 4);
		Play.Do( Play.Move( Play.Block( "Cubele-21"), Vector3.right, 1));
		Assert.Equal( x, P( "Cubele-21").x);
		Play.Do( "release");
		Assert.Equal( 4, P( "Cubele-21").x);
		Play.Do( "wait 1");
		Keep( "Cubele-3", "Cubele-12", "Cubele-21");
		for( int k = 0; k < 3; k++){
			Cubele c = GM.cubeleList[k];
			c.CubeType = (Cubele.Type)k;
			c.transform.localPosition = new Vector3( k - 1, 0.5f, -1.5f);
		}
		Play.Slide( Play.Block( "Cubele-3"), Vector3.right, 1.2f);
		// x moves one cell while 0.5 rounds to 1 and -1.5 to -2, away from zero: (-1, 0.5, -1.5)
		// becomes (0, 1, -2).
		Assert.Equal( new Vector3( 0, 1, -2), P( "Cubele-3"));
		Assert.Equal( new Vector3( 2, 1, -2), P( "Cubele-21"));
	}

	[Fact]
	public void GravityMovesLoneBlockAlongLargestAxisUntilItTouchesAndDropsOverlaps(){
		StartEasy();
		Retype();
		// Cubele-26 is set alone three cells out on z, and Cubele-25 onto a cell inside the 3 × 3
		// × 3 cube.
		Play.Block( "Cubele-26").transform.localPosition = new Vector3( 1, 1, -4);
		Play.Block( "Cubele-25").transform.localPosition = new Vector3( 1, 1, -1);
		// A press and release without a move starts the checks but counts no step.
		Play.Do( "press Cubele-0", "release", "wait 1");
		// Cubele-26 moves along z, its largest offset, until it touches the cube at z = -2.
		Assert.Equal( new Vector3( 1, 1, -2), P( "Cubele-26"));
		Assert.Null( Play.Block( "Cubele-25"));
		Assert.NotNull( Play.Block( "Cubele-24"));
		Assert.Equal( 26, GM.cubeleList.Count);
		Assert.Equal( 0, GM.steps);
	}

	[Fact]
	public void MasterRemovesFourJoinedAsOneGroupTwoGroupsAsComboAndEndsWithNoThreeLeft(){
		StartEasy();
		Keep( "Cubele-0", "Cubele-3", "Cubele-6", "Cubele-9", "Cubele-12", "Cubele-15", "Cubele-18", "Cubele-21", "Cubele-24");
		string types = "RRRGGRBBB";
		// Each block takes the type at its list index in the string, e.g. index 3 is G, which
		// IndexOf maps to 1.
		foreach( Cubele c in GM.cubeleList) c.CubeType = (Cubele.Type)"RGBW".IndexOf( types[GM.cubeleList.IndexOf( c)]);
		Play.Do( "press Cubele-9", "release", "wait 3");
		Assert.Equal( 2, Play.All<Cubele>().Count);
		Assert.Equal( 2, GM.maxCombo);
		Assert.Equal( 1, GM.maxChain);
		// Four reds and three blues go together: 7 blocks × 10 × chain 1 × combo 2 = 140, leaving
		// the two greens.
		Assert.Equal( 10 * 7 * 1 * 2, GM.score);
		Assert.True( Play.Shown( "ScorePanel"));
		Assert.Equal( " 00000140", Play.Text( "combo"));
	}
}
