using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image that greys out when disabled and takes clicks only when enabled and clickable.
/// </summary>
public class UIImage : Image {

	public void SetEnable(bool enable, bool click)
	{
		color = enable ? Color.white : Color.grey;
		raycastTarget = enable && click;
	}
}
