using UnityEngine;

public class CameraUIEffectScale : MonoBehaviour {
	Vector2 ScreenSize = new Vector2(720, 1280);
	// Use this for initialization
	void Awake () {
        // Divides by screen aspect over 0.5625; a 3:4 screen (0.75) shrinks size by 1.33.
        this.GetComponent<Camera>().orthographicSize /= (Screen.width * 1f / Screen.height / (ScreenSize.x / ScreenSize.y));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
