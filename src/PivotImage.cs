/*
 * Whenever marked dirty with a sprite, sets the pivot from the sprite's pivot scaled by preferred
 * size and calls SetEnable with false when the colour's red is zero.
 */
using UnityEngine;

public class PivotImage : UIImage {

	private	bool	m_blClick = true;

	public override void SetAllDirty ()
	{
		base.SetAllDirty ();
		if(sprite != null)
		{
			rectTransform.pivot = new Vector2(sprite.pivot.x / preferredWidth, sprite.pivot.y / preferredHeight);
            
			Color clr = color;
			if (color.r == 0)
			{
				SetEnable(false, m_blClick);
			}
			else
			{
				SetEnable(true, m_blClick);
			}
			color = clr;
		}
	}

	public void SetClick(bool _click)
	{
		m_blClick = _click;
	}
}
