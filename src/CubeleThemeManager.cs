/*
 * Keeps one theme manager alive across scenes and applies the current theme's backdrop texture and
 * label color to an optional renderer and label. Awake keeps the first instance and destroys later
 * duplicates, Start applies the theme once, and UpdateTheme must be called again whenever current
 * changes.
 */
using UnityEngine;

public class CubeleTheme : MonoBehaviour {
  public Material[] cubeMaterials;
  public Texture2D backdrop;
  public AudioClip songs;
  public string themeName = "default";
  public Color labelColor;
}
public class CubeleThemeManager : MonoBehaviour {

  public static CubeleThemeManager i;

  public Renderer backdrop;
  public UILabel label;

  public CubeleTheme[] themes;

  public CubeleTheme current;

	// Use this for initialization
	void Awake () {
    if (i == null)
    {
      i = this;
      DontDestroyOnLoad(gameObject);
    } else if(i != this) {
      DestroyImmediate( gameObject );
    }
	}
	
	void Start () {
    UpdateTheme();
	}

  public void UpdateTheme() {
    if(backdrop) {
      backdrop.material.mainTexture = current.backdrop;
    }
    if(label) {
      label.color = current.labelColor;
    }
  }
}
