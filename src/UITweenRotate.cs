using UnityEngine;

public class UITweenRotate : UITween<Vector3>
{
	public static LTDescr Begin( GameObject go, Vector3 to, float time )
	{
		// A zero or negative duration snaps the rotation, but a tween is still created below.
		if( time <= 0 ) 
		{
			go.transform.eulerAngles = to;
		}

		// Rotates by the one axis and angle that turn the current rotation into the target. For
		// example, from (0,0,0) to (0,0,90), the axis is (0,0,1) and the angle is 90.
		Quaternion deltaRotation = Quaternion.Inverse( go.transform.localRotation ) * Quaternion.Euler( to );
		Vector3  deltaVec3N;
		float	 deltaMagnitude;
		deltaRotation.ToAngleAxis( out deltaMagnitude, out deltaVec3N );

		return LeanTween.rotateAroundLocal(go, deltaVec3N, deltaMagnitude, time);
	}
	
	void Awake()
	{
		Play( Begin );
	}
}
