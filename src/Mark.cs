using UnityEngine;
using System.Collections;

public class Mark : MonoBehaviour
{
	public string col;
	bool leaving;

	/// <summary>
	/// Called after moves; a piece vanishes only when its col string equals the colorDestroy of the
	/// cell it is parented to, and starts to vanish only once however often it is checked.
	/// </summary>
	public void Check()
	{

		if (!leaving && col == transform.parent.GetComponent<Q_ID>().colorDestroy) {
			leaving = true;
		
			iTween.ScaleTo (gameObject, Vector3.zero, .4f);
		
			StartCoroutine (dest ());	
		}

	}

	IEnumerator dest()
	{
		// Waits part of the .4 s shrink, so the piece is still seen shrinking while it leaves the
		// list and its cell.
		yield return new WaitForSeconds(.2f); transform.parent.parent.GetComponent<general>().MarksInGame.Remove(gameObject);
		transform.parent.GetComponent<Q_ID>().mark = null;
		
		// The current score lives in PlayerPrefs under CS plus the grid size, and general reads it
		// back every frame.
		PlayerPrefs.SetInt ("CS" + transform.parent.parent.GetComponent<general>().GridSize, PlayerPrefs.GetInt ("CS" + transform.parent.parent.GetComponent<general>().GridSize) + 1);
		
		Destroy(gameObject);
	}
}
