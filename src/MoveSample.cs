using UnityEngine;

public class MoveSample : MonoBehaviour { 
	/// <summary>
	/// Runs once; with pingPong looping the tween never ends on its own.
	/// </summary>
	void Start(){
		//Moves our sphere in EaseInOutExpo motion on X by 2 meters
		//pingpongs the action and adds slight wait time
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
