using UnityEngine;
using UnityEngine.UI;

public class UIEffectNoScale : MonoBehaviour {
	private Vector2 ScreenSize = new Vector2(720, 1280);
	// Use this for initialization
	void Awake () {
		// Divides by the screen ratio over 720/1280; a 1080x1920 screen gives ratio 1, a wider one
		// shrinks.
		this.transform.localScale /= (Screen.width*1.0f/Screen.height / (ScreenSize.x / ScreenSize.y));
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
