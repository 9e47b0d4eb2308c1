/*
 * Builds each scene in code: Register maps scene names to builder delegates in Engine.scenes, and
 * each builder makes a camera, a UI root, managers and buttons and fills the public fields their
 * scripts read. The small helpers at the end create named objects under a parent, so the names
 * that show prints and click looks up are the ones given here. Three scene names share the Playing
 * builder with different flags. Prefab-like objects go through Engine.MakeAsset.
 */
using UnityEngine;

/// <summary>
/// The game's scenes, built in code: each builder makes the objects that the scripts look up or
/// are wired to, with the values the scene holds. Art is a blank placeholder. The NGUI widgets sit
/// under a UI root behind the camera, so mouse rays reach only the blocks and the background.
/// </summary>
public static class Scenes {
	public static void Register(){
		Engine.scenes["Splash"] = Splash;
		Engine.scenes["Home"] = Home;
		Engine.scenes["PuzzleStages"] = PuzzleStages;
		// The tutorial only sets the tutorial flag; the designer's test play only adds the HUD.
		Engine.scenes["Playing"] = () => Playing( false, false);
		Engine.scenes["Tutorial"] = () => Playing( true, false);
		Engine.scenes["StageDesigner_Playing"] = () => Playing( false, true);
		Engine.scenes["ThemeSelector"] = ThemeSelector;
		Engine.scenes["StageDesigner"] = StageDesigner;
	}

	static void Splash(){
		Cam( false);
		// NGUI's root scales pixels to the 2 units of the screen height.
		GameObject ui = Obj( "UI Root", null);
		// On a 960-pixel-high screen the scale is 2/960, about 0.0021. The splash root is made
		// with Obj, not UI(), so it stays at the origin.
		ui.transform.localScale = Vector3.one * (2f / Screen.height);
		SplashScreen s = Add<SplashScreen>( "Splash", ui);
		// The splash is followed by Home.
		s.levelName = "Home";
		s.gameObject.AddComponent<SplashAdjuster>().uiRoot = ui.transform;
	}

	static void Home(){
		Cam( false);
		GameObject ui = UI();
		HomeManager hm = Add<HomeManager>( "HomeManager", null);
		// Four names fill all four menu slots.
		hm.menuBar = Menu( ui, "home", "score", "about", "help");
		hm.home = Panel( "Home", ui, "Play a game");
		hm.about = Panel( "About", ui, "About: a cube puzzle for phones");
		hm.help = Panel( "Help", ui, "Help: slide a row to join three blocks of a colour");
		hm.score = Panel( "Score", ui, "High Scores");
		// The score labels are children of the Score panel and start empty.
		hm.easy = Label( "easy", hm.score, string.Empty);
		hm.normal = Label( "normal", hm.score, string.Empty);
		hm.hard = Label( "hard", hm.score, string.Empty);
		hm.mugen = Label( "mugen", hm.score, string.Empty);
		// Each button sends the message of its own name to the HomeManager, so clicking PlayEasy
		// calls PlayEasy.
		foreach( string fn in new[]{ "PlayEasy", "PlayNormal", "PlayHard", "Puzzle", "TimeAttack", "Theme"}){
			Button( fn, hm.home, hm.gameObject, fn);
		}
		BGM();

		// The backdrop and the title are the manager's children, so they go along when it is kept.
		CubeleThemeManager tm = Add<CubeleThemeManager>( "CubeleThemeManager", null);
		// After the label colour come the four block colours, in the same order as the block
		// prefab's materials.
		tm.themes = new[]{
			Theme( tm.gameObject, "default", Color.white, Color.red, Color.green, Color.blue, Color.white),
			Theme( tm.gameObject, "night", Color.yellow, new Color( 0.6f, 0, 0.3f), new Color( 0, 0.5f, 0.4f), new Color( 0.2f, 0.2f, 0.6f), Color.gray)
		};
		tm.current = tm.themes[0];
		GameObject bd = GameObject.CreatePrimitive( PrimitiveType.Cube);
		bd.name = "Backdrop";
		// The primitive's collider is disabled so the backdrop takes no pointer hits.
		bd.GetComponent<Collider>().enabled = false;
		bd.transform.parent = tm.transform;
		bd.transform.position = new Vector3( 0, 0, 40);
		bd.transform.localScale = new Vector3( 60, 100, 1);
		tm.backdrop = bd.GetComponent<Renderer>();
		tm.label = Label( "Title", tm.gameObject, "CUBELE");
	}

	static void PuzzleStages(){
		Cam( false);
		GameObject ui = UI();
		BGM();
		StageManager sm = Add<StageManager>( "StageManager", null);
		GameObject s = sm.gameObject;
		// Purchases are switched on and two stage lists are given.
		sm.purchaseEnabled = true;
		sm.stageListId = new[]{ "StageList1", "StageList2"};
		sm.menuBar = Menu( ui, "home");
		sm.stageName = Label( "StageName", ui, string.Empty);
		StageButtons sb = Add<StageButtons>( "StageButtons", ui);
		sm.buttonsTrans = sb.transform;
		sb.buttons = new StageButton[6];
		for( int k = 0; k < 6; k++){
			// Stage1 to Stage6 get no target or function here; each StageButton gets the message,
			// a label and the three state sprites.
			StageButton b = Button( "Stage" + (k + 1), sb.gameObject, null, null).AddComponent<StageButton>();
			b.label = b.gameObject.AddComponent<UILabel>();
			b.message = b.GetComponent<UIButtonMessage>();
			b.cleared = Add<UISlicedSprite>( "Cleared", b.gameObject);
			b.notCleared = Add<UISlicedSprite>( "NotCleared", b.gameObject);
			b.clearFailed = Add<UISlicedSprite>( "ClearFailed", b.gameObject);
			sb.buttons[k] = b;
		}
		// Lock, Prev, Next and Restore all send to the StageManager.
		sm.lockLayer = Button( "Lock", ui, s, "LockClicked");
		sm.lockLayer.AddComponent<UILabel>().text = "Locked";
		sm.prevButton = Button( "Prev", ui, s, "Prev");
		sm.nextButton = Button( "Next", ui, s, "Next");
		Button( "Restore", ui, s, "RestoreClicked");
		Add<StagePurchaseEventListener>( "StagePurchaseEventListener", null).sm = sm;
	}

	/// <summary>
	/// Playing, and its variants: the tutorial (isTutorial and a Tutorial) and the designer's test
	/// play (a HUD).
	/// </summary>
	static void Playing( bool tutorial, bool hud){
		// The only camera here with OnTouchDown, plus the background collider that turns the cube.
		Cam( true);
		Back();
		GameObject ui = UI();
		CubeleGameMaster gm = Add<CubeleGameMaster>( "GameMaster", null);
		GameObject m = gm.gameObject;
		gm.isTutorial = tutorial;
		CubeleCreator cr = m.AddComponent<CubeleCreator>();
		cr.cubelePrefab = CubelePrefab();
		cr.assembledSound = new AudioClip();
		cr.particlePrefabs = new GameObject[4];
		for( int k = 0; k < 4; k++){
			cr.particlePrefabs[k] = new GameObject( "Particle" + k);
			// Four empty particle objects stand in as prefabs.
			Engine.MakeAsset( cr.particlePrefabs[k]);
		}
		if( tutorial) Add<Tutorial>( "Tutorial", null);
		if( hud) Add<HUD>( "HUD", null);

		GravityBase gb = Add<GravityBase>( "Gravity", null);
		// GravityColor is the strategy the gravity object uses.
		gb.strategy = gb.gameObject.AddComponent<GravityColor>();
		PopupMessage pm = Add<PopupMessage>( "PopupMessage", ui);
		pm.label = Label( "Popup", pm.gameObject, string.Empty);
		gm.menuBar = Menu( ui, "back", "restart", "home");
		gm.signalRed = Add<UISlicedSprite>( "SignalRed", ui);
		gm.signalGreen = Add<UISlicedSprite>( "SignalGreen", ui);
		// Both signals start hidden.
		gm.signalRed.enabled = gm.signalGreen.enabled = false;
		gm.stageName = Label( "StageName", ui, string.Empty);
		gm.tools = Add<ToolsController>( "Tools", ui);
		// Tool buttons send Bom and AddTime to the game master, which has methods of those names.
		gm.tools.bom = Tool( "Bom", gm.tools.gameObject, m);
		gm.tools.addTime = Tool( "AddTime", gm.tools.gameObject, m);
		gm.timeDisplay = Add<TimeDisplay>( "TimeDisplay", ui);
		gm.timeDisplay.uiLabel = gm.timeDisplay.gameObject.AddComponent<UILabel>();

		ScoreManager sc = Add<ScoreManager>( "ScorePanel", ui);
		sc.gameObject.AddComponent<ScoreSocial>();
		sc.time = Label( "time", sc.gameObject, string.Empty);
		sc.combo = Label( "combo", sc.gameObject, string.Empty);
		sc.restCube = Label( "restCube", sc.gameObject, string.Empty);
		sc.totalScore = Label( "totalScore", sc.gameObject, string.Empty);
		sc.highScore = Label( "highScore", sc.gameObject, string.Empty);
		gm.scoreManager = sc;

		TAResultManager ta = Add<TAResultManager>( "TAResultPanel", ui);
		ta.gameObject.AddComponent<TAResultSocial>();
		ta.cube = Label( "cube", ta.gameObject, string.Empty);
		ta.restCube = Label( "restCube", ta.gameObject, string.Empty);
		ta.maxCombo = Label( "maxCombo", ta.gameObject, string.Empty);
		ta.maxChain = Label( "maxChain", ta.gameObject, string.Empty);
		ta.round = Label( "round", ta.gameObject, string.Empty);
		ta.score = Label( "score", ta.gameObject, string.Empty);
		gm.taResultManager = ta;

		PuzzleResultManager pr = Add<PuzzleResultManager>( "PuzzleResultPanel", ui);
		pr.gameObject.AddComponent<PuzzleResultSocial>();
		pr.clear = Label( "clear", pr.gameObject, string.Empty);
		pr.minSteps = Label( "minSteps", pr.gameObject, string.Empty);
		pr.steps = Label( "steps", pr.gameObject, string.Empty);
		pr.maxCombo = Label( "maxCombo", pr.gameObject, string.Empty);
		pr.restCube = Label( "restCube", pr.gameObject, string.Empty);
		Button( "Again", pr.gameObject, pr.gameObject, "Again");
		// Result panel's Next UIButton is kept so it can be reached later.
		pr.next = Button( "Next", pr.gameObject, pr.gameObject, "Next").GetComponent<UIButton>();
		gm.puzzleResultManager = pr;

		// Each result panel gets share buttons that send to itself, then is hidden; the game
		// master shows the right one at game over.
		foreach( GameObject p in new[]{ sc.gameObject, ta.gameObject, pr.gameObject}){
			Button( "Twitter", p, p, "TwitterCalled");
			Button( "Facebook", p, p, "FacebookCalled");
			p.SetActive( false);
		}
	}

	static void ThemeSelector(){
		Cam( true);
		Back();
		Add<CubeleThemeSelector>( "ThemeSelector", null).cubelePrefab = CubelePrefab();
	}

	static void StageDesigner(){
		Cam( true);
		Back();
		GameObject ui = UI();
		CubeleCubeHolder h = Add<CubeleCubeHolder>( "CubeleCubeHolder", null);
		GameObject g = GameObject.CreatePrimitive( PrimitiveType.Cube);
		g.name = "CubeleCube";
		// The designer's block prefab has its four colours, indexed by its type.
		CubeleCube cc = g.AddComponent<CubeleCube>();
		cc.materials = Mats( Color.red, Color.green, Color.blue, Color.white);
		Engine.MakeAsset( g);
		Add<LevelDesigner>( "LevelDesigner", null).prefab = cc;
		// Six axis buttons send messages of their own names to the cube holder.
		foreach( string fn in new[]{ "XP", "XN", "YP", "YN", "ZP", "ZN"}){
			Button( fn, ui, h.gameObject, fn);
		}
	}

	static GameObject Obj( string name, GameObject parent){
		GameObject g = new GameObject( name);
		// A null parent leaves the object at the scene root.
		if( parent) g.transform.parent = parent.transform;
		return g;
	}

	static T Add<T>( string name, GameObject parent) where T : Component {
		return Obj( name, parent).AddComponent<T>();
	}

	static UILabel Label( string name, GameObject parent, string text){
		UILabel l = Add<UILabel>( name, parent);
		l.text = text;
		// White, which show leaves out of a label's line.
		l.color = Color.white;
		return l;
	}

	// An NGUI button: a collider for its clicks, and the message that a click sends.
	static GameObject Button( string name, GameObject parent, GameObject target, string fn){
		GameObject g = Obj( name, parent);
		g.AddComponent<BoxCollider>();
		g.AddComponent<UIButton>();
		UIButtonMessage m = g.AddComponent<UIButtonMessage>();
		// A null target and function are allowed; Menu and the stage buttons use them.
		m.target = target;
		m.functionName = fn;
		return g;
	}

	static GameObject Panel( string name, GameObject parent, string text){
		// "Home" gives a HomePanel with a HomeText child label.
		GameObject g = Obj( name + "Panel", parent);
		Label( name + "Text", g, text);
		return g;
	}

	static ToolButton Tool( string name, GameObject parent, GameObject target){
		ToolButton t = Button( name, parent, target, name).AddComponent<ToolButton>();
		t.label = t.gameObject.AddComponent<UILabel>();
		t.message = t.GetComponent<UIButtonMessage>();
		return t;
	}

	static MenuBar Menu( GameObject parent, params string[] names){
		MenuBar mb = Add<MenuBar>( "MenuBar", parent);
		// The map is sized to the names given, but the positions always hold four slots 140 apart,
		// so a one-button menu still has four.
		mb.buttonMaps = new MenuBar.MenuButtonMap[names.Length];
		for( int k = 0; k < names.Length; k++){
			MenuButton b = Button( names[k], mb.gameObject, null, null).AddComponent<MenuButton>();
			b.message = b.GetComponent<UIButtonMessage>();
			mb.buttonMaps[k] = new MenuBar.MenuButtonMap{ name = names[k], button = b};
		}
		mb.buttonPositions = new[]{ new Vector3( -210, 0, 0), new Vector3( -70, 0, 0), new Vector3( 70, 0, 0), new Vector3( 210, 0, 0)};
		return mb;
	}

	static GameObject UI(){
		GameObject g = Obj( "UI Root", null);
		// At z -100 the root is behind the camera at z -9.
		g.transform.position = new Vector3( 0, 0, -100);
		return g;
	}

	// Looks along +z from (0, 0, -9). OnTouchDown keeps the pointer position for the blocks and
	// the background, and turns touches into their messages.
	static void Cam( bool touch){
		GameObject g = Obj( "Main Camera", null);
		g.transform.position = new Vector3( 0, 0, -9);
		g.AddComponent<Camera>();
		// Only Playing, ThemeSelector and StageDesigner ask for it.
		if( touch) g.AddComponent<OnTouchDown>();
	}

	// A large collider behind the blocks: pressing beside the cube turns it. The drag is in
	// pixels, so the scene's turn is half a degree a pixel.
	static void Back(){
		GameObject g = Obj( "BackGround", null);
		// At z 20 it is well behind blocks near the origin, so it catches only presses that miss
		// them.
		g.AddComponent<BoxCollider>();
		g.transform.position = new Vector3( 0, 0, 20);
		g.transform.localScale = new Vector3( 100, 100, 1);
		g.AddComponent<BackGround>().rotSpeed = 0.5f;
	}

	static void BGM(){
		GameObject g = Obj( "BGMManager", null);
		g.AddComponent<AudioSource>();
		// A copy made by a later scene load removes itself in BGMManager.Awake, so the first one
		// keeps playing.
		g.AddComponent<BGMManager>().home = new AudioClip();
	}

	static CubeleTheme Theme( GameObject parent, string name, Color label, params Color[] colors){
		CubeleTheme t = Add<CubeleTheme>( "Theme-" + name, parent);
		t.themeName = name;
		t.cubeMaterials = Mats( colors);
		// A 1x1 texture stands for the theme's backdrop.
		t.backdrop = new Texture2D( 1, 1);
		t.labelColor = label;
		return t;
	}

	static Cubele CubelePrefab(){
		GameObject g = GameObject.CreatePrimitive( PrimitiveType.Cube);
		g.name = "Cubele";
		// The game master finds neighbours with an overlap sphere masked to the "Cubele" layer, so
		// a block on another layer would never group.
		g.layer = LayerMask.NameToLayer( "Cubele");
		Cubele c = g.AddComponent<Cubele>();
		c.materials = Mats( Color.red, Color.green, Color.blue, Color.white);
		Engine.MakeAsset( g);
		return c;
	}

	static Material[] Mats( params Color[] colors){
		Material[] m = new Material[colors.Length];
		// One new material per colour, in the order given.
		for( int k = 0; k < m.Length; k++){
			m[k] = new Material();
			m[k].color = colors[k];
		}
		return m;
	}
}
