/*
 * Holds a public StageManager reference and has no behavior of its own.
 */
using UnityEngine;

public class StagePurchaseEventListener : MonoBehaviour {

  public StageManager sm;
}
