using UnityEngine;

public class RotateSample : MonoBehaviour {
	/// <summary>
	/// iTween's RotateBy amounts are fractions of a full turn, so .25 gives 90 degrees.
	/// </summary>
	void Start(){
		//Rotates our cube on the X axis 90 degrees in an EaseInOutBack motion with pingPong action and a bit of wait time
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
