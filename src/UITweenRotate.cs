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

		// Rotates by the Euler difference as one axis and angle. For example, from (0,0,0) to
		// (0,0,90), the axis is (0,0,1) and the angle is 90.
		Vector3  deltaVec3 = to - go.transform.localRotation.eulerAngles;
		Vector3  deltaVec3N = deltaVec3.normalized;
		float	 deltaMagnitude = deltaVec3.magnitude;

		return LeanTween.rotateAroundLocal(go, deltaVec3N, deltaMagnitude, time);
	}
	
	void Awake()
	{
		Play( Begin );
	}
}
