/*
 * Abstract base for gravity coroutines, run by GravityBase through its strategy field.
 */
using UnityEngine;
using System.Collections;

public abstract class GravityStrategy : MonoBehaviour{
	public abstract IEnumerator Gravity();
}
