using UnityEngine;
using UnityEngine.UI;

public class UIEffectScale : MonoBehaviour {
	private Vector2 ScreenSize = new Vector2(720, 1280);
	// Use this for initialization
	void Awake () {
		// Multiplies by the screen ratio over 720/1280; a 1440x1920 screen gives 0.75/0.5625,
		// about 1.33x.
		this.transform.localScale *= (Screen.width*1.0f/Screen.height / (ScreenSize.x / ScreenSize.y));
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
