/*
 * Reports Google Play Games achievement progress for removed cubes, solved puzzles and
 * endless-mode rounds, and logs each report's success flag from its callback. Every method first
 * checks useAchievement and returns without reporting while it is false.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlayAchievement {
  static bool useAchievement = false;

  /// <summary>
  /// Any call reports the _5 achievement at 100 and reports _1 as num taken as a share of 1000, so
  /// num = 250 reports 25.
  /// </summary>
  public static void RemovedCubes( long num ) {
    if(useAchievement == false) return;
    Debug.Log( "RemovedCubes" );
    PlayGamesPlatform.Instance.ReportProgress(
                "ACHIEVEMENT_ID_REMOVED_CUBES_5",
                100d,
                (bool b) => {
                  Debug.Log( "ReportProgress [ACHIEVEMENT_ID_REMOVED_CUBES_5] : " + b );
                });

    PlayGamesPlatform.Instance.ReportProgress(
                "ACHIEVEMENT_ID_REMOVED_CUBES_1",
                num / 1000f * 100f,
                (bool b) => {
                  Debug.Log( "ReportProgress [ACHIEVEMENT_ID_REMOVED_CUBES_1] : " + b );
                });
  }
  public static void PuzzleSolved() {
    if(useAchievement == false) return;
    PlayGamesPlatform.Instance.ReportProgress(
                "ACHIEVEMENT_ID_SOLVING_EVERY_PUZZLE",
                100d,
                (bool b) => {
                  Debug.Log( "ReportProgress [ACHIEVEMENT_ID_SOLVING_EVERY_PUZZLE] : " + b );
                });
  }
  /// <summary>
  /// Rounds 5 to 9 report only the 5-round achievement; round 10 or more reports both.
  /// </summary>
  public static void CubeleRound( int round ) {
    if(useAchievement == false) return;
    if( round >= 5 ) {
      PlayGamesPlatform.Instance.ReportProgress(
                  "ACHIEVEMENT_ID_5_ROUNDS_ENDLESS",
                  100d,
                  (bool b) => {
                    Debug.Log( "ReportProgress [ACHIEVEMENT_ID_5_ROUNDS_ENDLESS] : " + b );
                  });
    }
    if( round >= 10 ) {
      PlayGamesPlatform.Instance.ReportProgress(
                  "ACHIEVEMENT_ID_10_ROUNDS_ENDLESS",
                  100d,
                  (bool b) => {
                    Debug.Log( "ReportProgress [ACHIEVEMENT_ID_10_ROUNDS_ENDLESS] : " + b );
                  });
    }
  }
}
