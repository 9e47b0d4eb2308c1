using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The rules and flow of a game: removes groups after each slide or item, counts chains, combos
/// and score, runs the clock and shows the result panel at the end.
/// </summary>
public class CubeleGameMaster : MonoBehaviour {
	public static CubeleGameMaster i;

	// Creating: CubeleCreator is building the blocks; presses and releases are both refused.
	public enum GameState { Default, MovingCubeles, GravityApplying, CheckingConnections, CheckingConnections_Waiting, Creating }
	public GameState State = GameState.Creating;

	public bool pausing, bomming, isTutorial, timeAttackMode;
	public int num = 4;
	public Cubele.Type[] types = { Cubele.Type.Red, Cubele.Type.Green, Cubele.Type.Blue, Cubele.Type.White };
	// Reaches the face neighbours (1 away) but not the edge ones (about 1.41 away).
	public float gravityArea = 0.55f;
	public List<Cubele> cubeleList = new List<Cubele>();

	public MenuBar menuBar;
	public UISlicedSprite signalRed, signalGreen;
	public UILabel stageName;
	public ScoreManager scoreManager;
	public TAResultManager taResultManager;
	public PuzzleResultManager puzzleResultManager;
	public ToolsController tools;
	public TimeDisplay timeDisplay;

	public int steps, chain, combo, maxChain, maxCombo, removedCubes, round;
	public long score;

	CubeleCreator creator;
	AnimateAndDestroy anim;
	int bomLeft, addTimeLeft;
	float startTime, elapsed, addedTime;
	bool running;

	void Awake() {
		i = this;
	}

	void Start() {
		creator = GetComponent<CubeleCreator>();
		num = SessionManager.V<int>(Commons.SESSION_LEVEL, num);
		timeAttackMode = SessionManager.V<string>(Commons.PLAYMODE, Commons.PLAYMODE_NORMAL) == Commons.PLAYMODE_TIMEATTACK;
		SessionManager.S<bool>(Commons.SESSION_GAME_START, true);
		Restart();
	}

	void Update() {
		if (running) {
			elapsed = Time.time - startTime;
		}
		float t = timeAttackMode ? Mathf.Max(0, Commons.TIMEATTACK_SECONDS + addedTime - elapsed) : elapsed;
		timeDisplay.SetTime((int)t / 60, (int)t % 60, (int)(t * 100) % 100);
		if (timeAttackMode && running && t <= 0 && State == GameState.Default) {
			StartCoroutine(GameOver());
		}

		if (State == GameState.GravityApplying) {
			State = GameState.CheckingConnections;
			StartCoroutine(Flow(null));
		}
	}

	/// <summary>
	/// Removes the given blocks (an item's) or, after a slide, lets the blocks fall; then removes
	/// groups wave by wave until none is left, and checks the end.
	/// </summary>
	IEnumerator Flow(List<Cubele> items) {
		if (items != null) {
			yield return StartCoroutine(Wave(new List<List<Cubele>> { items }));
		} else {
			yield return StartCoroutine(GravityBase.instance.DoGravity());
		}
		List<List<Cubele>> groups = FindGroups();
		while (groups.Count > 0) {
			yield return StartCoroutine(Wave(groups));
			groups = FindGroups();
		}

		if (System.Array.Exists(types, t => cubeleList.FindAll(c => c.CubeType == t).Count >= 3)) {
			State = GameState.Default;
		} else if (timeAttackMode) {
			round++;
			Debug.Log("Round " + round);
			State = GameState.Creating;
			StartCoroutine(creator.CreateCubes());
		} else {
			StartCoroutine(GameOver());
		}
	}

	/// <summary>
	/// One wave: every group goes at once, and AnimateAndDestroy swells, destroys and drops them.
	/// </summary>
	IEnumerator Wave(List<List<Cubele>> groups) {
		List<Cubele> blocks = new List<Cubele>();
		foreach (List<Cubele> g in groups) {
			blocks.AddRange(g);
		}
		chain++;
		combo = groups.Count;
		score += Commons.SCORE_PER_CUBE * blocks.Count * chain * combo;
		maxChain = Mathf.Max(maxChain, chain);
		maxCombo = Mathf.Max(maxCombo, combo);
		removedCubes += blocks.Count;
		Debug.Log("Remove " + blocks.Count + " chain " + chain + " combo " + combo + " score " + score);
		foreach (Cubele c in blocks) {
			cubeleList.Remove(c);
		}

		anim = new GameObject("AnimateAndDestroy").AddComponent<AnimateAndDestroy>();
		anim.targets = blocks;
		State = GameState.CheckingConnections_Waiting;
		while (anim) {
			yield return null;
		}
		State = GameState.CheckingConnections;
	}

	List<Cubele> Neighbours(Cubele c) {
		List<Cubele> l = new List<Cubele>();
		foreach (Collider col in Physics.OverlapSphere(c.transform.position, gravityArea, 1 << LayerMask.NameToLayer("Cubele"))) {
			l.Add(col.GetComponent<Cubele>());
		}
		return l;
	}

	/// <summary>
	/// Groups of three or more blocks of one colour joined face to face; rainbow blocks never group.
	/// </summary>
	List<List<Cubele>> FindGroups() {
		List<List<Cubele>> groups = new List<List<Cubele>>();
		List<Cubele> seen = new List<Cubele>();
		foreach (Cubele c in cubeleList) {
			if (seen.Contains(c) || c.CubeType == Cubele.Type.Rainbow) {
				continue;
			}
			List<Cubele> g = new List<Cubele> { c };
			seen.Add(c);
			for (int k = 0; k < g.Count; k++) {
				foreach (Cubele n in Neighbours(g[k])) {
					if (n.CubeType == c.CubeType && !seen.Contains(n)) {
						seen.Add(n);
						g.Add(n);
					}
				}
			}
			if (g.Count >= 3) {
				groups.Add(g);
			}
		}
		return groups;
	}

	IEnumerator GameOver() {
		running = false;
		pausing = true;
		GooglePlayAchievement.RemovedCubes(removedCubes);
		int left = cubeleList.Count;
		HighScoreManager h = HighScoreManager.i;
		Debug.Log("Game over: score " + score + ", " + left + " left");
		if (timeAttackMode) {
			if (score > h.HighScore_Mugen) {
				h.HighScore_Mugen = score;
			}
			// The panel's own Start fills it with random numbers first, in the next frame.
			taResultManager.gameObject.SetActive(true);
			yield return null;
			taResultManager.SetScore(removedCubes, left, maxCombo, maxChain, round, (int)score);
		} else if (CubeleCreateStrategy.i) {
			string stageId = SessionManager.V<string>(Commons.SESSION_STAGE_ID, string.Empty);
			if (left == 0 && steps < h.GetTumeHands(stageId)) {
				h.SetTumeHands(stageId, steps);
			}
			puzzleResultManager.gameObject.SetActive(true);
			yield return null;
			puzzleResultManager.SetScore(SessionManager.V<int>(Commons.SESSION_STAGE_MIN_STEPS, 0), steps, maxCombo, left);
		} else {
			int seconds = (int)elapsed;
			int timeScore = Mathf.Max(0, Commons.TIME_SCORE_LIMIT - seconds) * Commons.TIME_SCORE_PER_SECOND;
			int restScore = Commons.REST_CUBE_SCORE * left;
			long total = timeScore + score + restScore;
			long high = 0;
			if (num == 3) {
				if (total > h.HighScore_Easy) {
					h.HighScore_Easy = total;
				}
				high = h.HighScore_Easy;
			} else if (num == 4 && !isTutorial) {
				if (total > h.HighScore_Normal) {
					h.HighScore_Normal = total;
				}
				high = h.HighScore_Normal;
			} else if (num == 5) {
				if (total > h.HighScore_Hard) {
					h.HighScore_Hard = total;
				}
				high = h.HighScore_Hard;
			}
			scoreManager.gameObject.SetActive(true);
			yield return null;
			scoreManager.SetScore(seconds, timeScore, maxCombo, maxChain, left, (int)score, restScore, (int)total, high);
		}
	}

	/// <summary>
	/// Called by CreateCubes when the blocks are ready. In time-attack mode the clock keeps running
	/// from the first round.
	/// </summary>
	public void StartGame() {
		if (!running) {
			startTime = Time.time;
			running = true;
		}
	}

	public void OneStep() {
		steps++;
	}

	public void ResetChains() {
		chain = 0;
	}

	public void RemoveNeighbourCubes(Cubele c) {
		bomming = false;
		StartCoroutine(Flow(Neighbours(c)));
	}

	public void RemoveColorCubes(Cubele.Type t) {
		StartCoroutine(Flow(cubeleList.FindAll(c => c.CubeType == t)));
	}

	public void Bom() {
		if (bomLeft > 0 && State == GameState.Default) {
			bomming = true;
			bomLeft--;
			tools.bom.label.text = string.Empty + bomLeft;
		}
	}

	public void AddTime() {
		if (addTimeLeft > 0) {
			addedTime += Commons.ADD_TIME_SECONDS;
			addTimeLeft--;
			tools.addTime.label.text = string.Empty + addTimeLeft;
		}
	}

	public void Stages() {
		DestroyStrategy();
		Application.LoadLevel(SessionManager.V<string>(Commons.PLAYMODE, Commons.PLAYMODE_NORMAL) == Commons.PLAYMODE_DESIGN ? "StageDesigner" : "PuzzleStages");
	}

	public void Home() {
		DestroyStrategy();
		Application.LoadLevel("Home");
	}

	// The strategy survives scene loads; left alive, the next random game would replay the stage.
	void DestroyStrategy() {
		if (CubeleCreateStrategy.i) {
			Destroy(CubeleCreateStrategy.i.gameObject);
		}
	}

	/// <summary>
	/// Also starts the first game. Stops a running flow or build (CreateCubes runs on this object,
	/// DeleteRemainingCubes on the creator) before building again.
	/// </summary>
	public void Restart() {
		StopAllCoroutines();
		creator.StopAllCoroutines();
		if (anim) {
			DestroyImmediate(anim.gameObject);
		}
		scoreManager.gameObject.SetActive(false);
		taResultManager.gameObject.SetActive(false);
		puzzleResultManager.gameObject.SetActive(false);
		steps = chain = combo = maxChain = maxCombo = removedCubes = 0;
		score = 0;
		round = 1;
		running = false;
		elapsed = addedTime = 0;
		bomLeft = addTimeLeft = 1;
		tools.gameObject.SetActive(timeAttackMode);
		tools.bom.label.text = string.Empty + bomLeft;
		tools.addTime.label.text = string.Empty + addTimeLeft;
		pausing = bomming = false;
		State = GameState.Creating;
		StartCoroutine(creator.CreateCubes());
	}
}
