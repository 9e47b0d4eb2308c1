using UnityEngine;

/// <summary>
/// Plays the menu music across scenes. The first instance is kept; copies from later scene loads
/// remove themselves.
/// </summary>
public class BGMManager : MonoBehaviour {
	public static BGMManager i;
	public AudioClip home;

	void Awake(){
		if( i == null){
			i = this;
			DontDestroyOnLoad( gameObject);
		} else if( i != this){
			DestroyImmediate( gameObject);
		}
	}

	// Returning to a menu scene keeps the music going instead of restarting it.
	public void PlayHome(){
		AudioSource source = GetComponent<AudioSource>();
		if( source.isPlaying && source.clip == home) return;
		source.clip = home;
		source.Play();
	}
}
