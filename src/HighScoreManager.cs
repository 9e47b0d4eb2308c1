using UnityEngine;

/// <summary>
/// Best scores per difficulty and the fewest steps per puzzle stage, kept in PlayerPrefs.
/// Longs are stored as strings, since PlayerPrefs only holds ints.
/// </summary>
public class HighScoreManager {
	public static HighScoreManager i = new HighScoreManager();

	public long HighScore_Easy {
		get { return Get( "HIGHSCORE_EASY"); }
		set { Set( "HIGHSCORE_EASY", value); }
	}

	public long HighScore_Normal {
		get { return Get( "HIGHSCORE_NORMAL"); }
		set { Set( "HIGHSCORE_NORMAL", value); }
	}

	public long HighScore_Hard {
		get { return Get( "HIGHSCORE_HARD"); }
		set { Set( "HIGHSCORE_HARD", value); }
	}

	public long HighScore_Mugen {
		get { return Get( "HIGHSCORE_MUGEN"); }
		set { Set( "HIGHSCORE_MUGEN", value); }
	}

	long Get( string key){
		return long.Parse( PlayerPrefs.GetString( key, "0"));
	}

	void Set( string key, long val){
		PlayerPrefs.SetString( key, string.Empty + val);
		PlayerPrefs.Save();
	}

	public int GetTumeHands( string stageId){
		return PlayerPrefs.GetInt( "TUME_" + stageId, Commons.TUME_NOT_CLEARED_HANDS);
	}

	public void SetTumeHands( string stageId, int hands){
		PlayerPrefs.SetInt( "TUME_" + stageId, hands);
		PlayerPrefs.Save();
	}
}
