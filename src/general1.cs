/*
 * Runs a 5x5 board of colored pieces. It finds the 25 cell objects by name and drops two random
 * pieces at start. On a swipe it slides every piece one cell in that direction and then adds one
 * more piece. Swipe handlers only write a per-direction counter; Update reads the counters each
 * frame, runs one sliding pass per armed direction, and on the next frame calls SpawnNew, which
 * resets every counter. Occupancy is kept in two places that must stay in step: each cell's
 * Q_ID.mark and each piece's transform parent. Scores are read from and written to PlayerPrefs
 * under the keys "CS" and "BS", and the labels are refreshed every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class general1 : MonoBehaviour {
	/// <summary>
	/// Only indices 0 to 3 are ever drawn, because every pick uses Random.Range(0, 4), whose
	/// integer form excludes the upper bound. The array needs at least four entries, and any entry
	/// past the fourth is never spawned.
	/// </summary>
	public Transform[] ColorMarkPrefabs;
	/// <summary>
	/// Rotation given to every spawned piece, both in Start and in SpawnNew.
	/// </summary>
	public Quaternion rot_marks;
	/// <summary>
	/// Passed as the time argument of iTween.MoveTo in every slide, so it is a duration in seconds:
	/// a larger value gives a slower slide.
	/// </summary>
	public float speed;

	public bool Left;
	public bool Right;
	public bool Up;
	public bool Down;
	public int spw;

	/// <summary>
	/// Overwritten every frame from the PlayerPrefs key "CS", which Start sets to 0; nothing in
	/// this class adds to it.
	/// </summary>
	public int curScore;
	/// <summary>
	/// Loaded from the PlayerPrefs key "BS" in Start and left at 0 when that key is absent; Update
	/// compares curScore against it.
	/// </summary>
	public int bestScore;
	public UILabel curS;
	/// <summary>
	/// Label for the best score; set in Start from "BS" and in Update whenever a new best is
	/// written.
	/// </summary>
	public UILabel BestS;
	public GameObject bg;
	/// <summary>
	/// Every piece this class creates is added here, and each sliding pass walks the list in order.
	/// That order decides which pieces can move into a cell freed earlier in the same pass. Update
	/// treats a count of 0 as an empty board and 25 as a full one.
	/// </summary>
	public List<GameObject> MarksInGame = new List<GameObject>();
	/// <summary>
	/// Indexed [row, col], each from 0 to 4. Each cell carries a Q_ID whose mark holds the piece in
	/// it, or null. The slide code reads the cell's id_Row and id_Col to pick the neighbour and
	/// tests mark == null to decide whether that neighbour is free.
	/// </summary>
	public GameObject[,] marks = new GameObject[5,5];
	/// <summary>
	/// The four doCount fields share one cycle: 6 is idle and a swipe sets 0. Update then runs one
	/// pass and increments to 1. On the next frame the value 1 makes Update call SpawnNew, which
	/// puts all four back to 6. They start at 6, so no pass runs before the first swipe.
	/// </summary>
	public int doCountD = 6;
	public int doCountL = 6;
	public int doCountR = 6;
	public int doCountU = 6;

	/// <summary>
	/// Sets up a new game: clears the current score, shows any stored best, fills the grid lookup
	/// and places two pieces. The grid must be filled before any cell is indexed below.
	/// </summary>
	void Start () {
		// Zeroing "CS" here means Update's first read shows 0, even if a score was left stored
		// from before.
		PlayerPrefs.SetInt("CS", 0);

		// When no best score is stored yet, bestScore stays 0 and the label keeps its existing
		// text; Update writes the key on its first frame.
		if(PlayerPrefs.HasKey("BS")){
			bestScore = PlayerPrefs.GetInt("BS");
			BestS.text = bestScore.ToString();
		}

		// Each cell is found by the scene object name "row_col"; for example, row 2, column 3 is
		// "2_3". A missing name leaves a null entry, and reading its transform later throws.
		for (int a = 0; a < marks.GetLength(0); a++){
			for (int b = 0; b < marks.GetLength(1); b++){
				marks[a,b] = GameObject.Find(a + "_" + b);
			}
		}

		// Integer Random.Range excludes its upper bound, so the two starting pieces land only in
		// rows and columns 0 to 3, never in row or column 4.
		int row1 = Random.Range(0, 4);
		int col1 = Random.Range(0, 4);

		Transform cell1 = marks[row1,col1].transform;
		Vector3 pos1 = cell1.position;
		// The piece is placed at the cell's position, lifted by a fixed height on y. The slide
		// code keeps the piece's own y, so this height carries through every later move.
		pos1.y += 1.605119f;
		int row2 = Random.Range(0, 4);
		int col2 = Random.Range(0, 4);
		Transform cell2 = marks[row2,col2].transform;
		Vector3 pos2 = cell2.position;
		pos2.y += 1.605119f;

		// The two colors are drawn independently, so both pieces may share a color.
		Transform prefab1 = ColorMarkPrefabs[Random.Range(0, 4)];
		Transform prefab2 = ColorMarkPrefabs[Random.Range(0, 4)];

		// A single retry if both picks hit the same cell. The new pick is checked again below.
		if(pos1 == pos2){
			row2 = Random.Range(0, 4);
			col2 = Random.Range(0, 4);
				cell2 = marks[row2,col2].transform;
				pos2 = cell2.position;
				pos2.y += 1.605119f;
		}
		// Compares the cell transforms rather than positions. It rerolls the first piece for as
		// long as the two still share a cell.
		while(cell1 == cell2){
			row1 = Random.Range(0, 4);
			col1 = Random.Range(0, 4);
			cell1 = marks[row1,col1].transform;
			pos1 = cell1.position;
			pos1.y += 1.605119f;
		}

		// Both pieces are created only after the cell retries above, so they always sit in two
		// different cells.
		Transform mark1 = Instantiate(prefab1, pos1, rot_marks) as Transform;
		Transform mark2 = Instantiate(prefab2, pos2, rot_marks) as Transform;

		// Each piece is tweened to a fixed scale over 0.4 seconds; SpawnNew uses the same target
		// and time, so spawned pieces match the starting ones.
		iTween.ScaleTo(mark1.gameObject, new Vector3(0.6521039f, 0.6521039f, 1.63491f), 0.4f);
		iTween.ScaleTo(mark2.gameObject, new Vector3(0.6521039f, 0.6521039f, 1.63491f), 0.4f);
		// Both parenting the piece and storing it in the cell's Q_ID.mark are needed. The slide
		// code finds a piece's current cell through its parent and decides whether a target is
		// free through mark.
		mark1.transform.parent = cell1;
		mark2.transform.parent = cell2;
		cell1.GetComponent<Q_ID>().mark = mark1.gameObject;
		cell2.GetComponent<Q_ID>().mark = mark2.gameObject;
		// Registering the pieces here makes Update see a non-empty board on its first frame, so
		// its empty-board check does not call SpawnNew then.
		MarksInGame.Add(mark1.gameObject);
		MarksInGame.Add(mark2.gameObject);
	}

	/// <summary>
	/// Swipe handlers only arm a direction. The board changes later in Update, inside its check for
	/// a board that is not full.
	/// </summary>
	void OnSwipeRight(){
		// Ignored while this direction's counter is 0, meaning a pass is pending, or 1, the value
		// just before the spawn. Only the idle value 6 starts a pass.
		if(doCountR > 1){
			doCountR = 0;
		}
	}

	/// <summary>
	/// Arms the left pass, in which pieces move toward column 0, under the same rule as
	/// OnSwipeRight.
	/// </summary>
	void OnSwipeLeft(){
		if(doCountL > 1){
			doCountL = 0;
		}
	}

	/// <summary>
	/// Arms the upward pass, in which pieces move toward row 0.
	/// </summary>
	void OnSwipeUp(){
		if(doCountU > 1){
			doCountU = 0;
		}
	}

	/// <summary>
	/// Arms the downward pass, in which pieces move toward row 4.
	/// </summary>
	void OnSwipeDown(){
		if(doCountD > 1){
			doCountD = 0;
		}
	}

	/// <summary>
	/// Adds one piece in a random empty cell and resets every swipe counter to idle. It picks a
	/// cell from the full 5x5 range; if that cell is taken, it calls itself for a fresh pick, so it
	/// returns only after finding an empty cell. Update's swipe path calls it only while
	/// MarksInGame.Count is not 25.
	/// </summary>
	void SpawnNew(){
		// Check runs on every piece before the spawn and again after it. Each retry below repeats
		// this loop, so a crowded board can run it several times in one call.
		foreach(GameObject mark in MarksInGame){
			mark.GetComponent<Mark>().Check();
		}

		// Resetting all four counters, not only the one that triggered the spawn, ends any other
		// direction's pending pass. For example, if down is at 1 and up is at 0 in the same frame,
		// down's spawn sets up back to 6 before Update reaches the up block.
		doCountR = 6;
		doCountD = 6;
		doCountL = 6;
		doCountU = 6;
		
		// Unlike Start, the range 0 to 5 gives rows and columns 0 to 4, so any of the 25 cells can
		// be chosen.
		int row1 = Random.Range(0, 5);
		int col1 = Random.Range(0, 5);
		
		Transform cell1 = marks[row1,col1].transform;
		// A cell counts as free only when its Q_ID.mark is null, the same test the slide code
		// uses.
		if(cell1.GetComponent<Q_ID>().mark == null){
			Vector3 pos1 = cell1.position;
			pos1.y += 1.605119f;
			Transform prefab1 = ColorMarkPrefabs[Random.Range(0, 4)];
			Transform mark1 = Instantiate(prefab1, pos1, rot_marks) as Transform;
			
			iTween.ScaleTo(mark1.gameObject, new Vector3(0.6521039f, 0.6521039f, 1.63491f), 0.4f);
			mark1.transform.parent = cell1;
			cell1.GetComponent<Q_ID>().mark = mark1.gameObject;
			MarksInGame.Add(mark1.gameObject);

			// Runs Check on every piece again, now including the one just added.
			foreach(GameObject mark in MarksInGame){
				mark.GetComponent<Mark>().Check();
			}
		} else{
			// Retry by recursion: each call redoes the Check loop and the counter reset, then
			// rolls a new cell. With k free cells, each roll succeeds with chance k/25; for
			// example, 1/25 when one cell is left.
			SpawnNew();
		}
	}


	/// <summary>
	/// Runs every frame. It refills an empty board and syncs the score labels and stored best
	/// score. Then, if the board is not full, it handles the four direction counters in the order
	/// down, up, left, right.
	/// </summary>
	void Update () {
		// An empty list means no pieces are tracked. SpawnNew adds one, and then Check runs on all
		// pieces once more.
		if(MarksInGame.Count == 0){
			SpawnNew();

			foreach(GameObject mark in MarksInGame){
				mark.GetComponent<Mark>().Check();
			}
		}

		// The current score is taken from PlayerPrefs on every frame, so whatever writes "CS"
		// controls what is shown here.
		curScore = PlayerPrefs.GetInt("CS");

		// On a first run with no stored best, the current score becomes the best, which also lets
		// the next check find the key.
		if(!PlayerPrefs.HasKey("BS")){
			BestS.text = curScore.ToString();
			PlayerPrefs.SetInt("BS", curScore);
		}

		// The best label copies curS.text, which is only updated further down. On this frame it
		// therefore still holds the text set on the previous frame.
		if(PlayerPrefs.HasKey("BS") && curScore > bestScore){
			BestS.text = curS.text;
			PlayerPrefs.SetInt("BS", curScore);
		}

		curS.text = curScore.ToString();


		// With all 25 cells holding pieces, no counter is read. An armed direction then stays at
		// 0, and no pass or spawn runs until the count drops below 25.
		if(MarksInGame.Count != 25){
			// The value 1 means the down pass ran on an earlier frame; this spawn resets the
			// counter to 6, finishing the swipe.
			if(doCountD == 1){
				SpawnNew();
			}
			// A down pass: each piece in rows 0 to 3 moves one row down, to the next higher row
			// index in the same column, when that cell is empty. Pieces move at most one cell per
			// swipe, not all the way to the edge.
			if(doCountD < 1){			
				foreach(GameObject mark in MarksInGame){
				// The piece's current cell is found through its transform parent, which is why
				// each move reparents it. Say column 0 holds pieces in rows 0 and 1 and row 2 is
				// empty. If the row 0 piece comes first in the list it stays put; if the row 1
				// piece moved first, the row 0 piece follows into row 1.
				Q_ID q = mark.transform.parent.GetComponent<Q_ID>();
					if(q.id_Row == 0){
						// Each move follows the same steps: clear the old cell's mark, reparent
						// the piece, record it in the target's mark, then tween it to the target's
						// x and z while keeping its own y.
						if(q.id_Col == 0 && marks[1,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,0].transform;
							marks[1,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,0].transform.position;
							pos.y = mark.transform.position.y;
							// Unity keeps the piece's world position when it is reparented, so it
							// stays in place until this tween carries it to the new cell over
							// speed seconds.
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[1,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,1].transform;
							marks[1,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[1,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,2].transform;
							marks[1,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[1,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,3].transform;
							marks[1,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[1,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,4].transform;
							marks[1,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					// Row 1 pieces move to row 2; the same one-row step repeats for each row
					// below.
					if(q.id_Row == 1){
						if(q.id_Col == 0 && marks[2,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,0].transform;
							marks[2,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[2,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,1].transform;
							marks[2,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[2,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,2].transform;
							marks[2,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[2,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,3].transform;
							marks[2,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[2,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,4].transform;
							marks[2,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Row == 2){
						if(q.id_Col == 0 && marks[3,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,0].transform;
							marks[3,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[3,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,1].transform;
							marks[3,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[3,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,2].transform;
							marks[3,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[3,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,3].transform;
							marks[3,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[3,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,4].transform;
							marks[3,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					// Row 3 is the last row handled. Row 4 has no branch, so pieces there never
					// move on a down pass.
					if(q.id_Row == 3){
						if(q.id_Col == 0 && marks[4,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,0].transform;
							marks[4,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[4,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,1].transform;
							marks[4,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[4,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,2].transform;
							marks[4,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[4,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,3].transform;
							marks[4,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[4,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,4].transform;
							marks[4,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
				}
				// Incrementing 0 to 1 after one pass means the down pass runs exactly once per
				// swipe, and the spawn follows on the next frame.
				doCountD++;
			}

			// Same spawn step for the up counter. If the down spawn already ran this frame, this
			// counter was reset to 6 and the check fails.
			if(doCountU == 1){
				SpawnNew();
			}
			// An up pass: each piece in rows 1 to 4 steps to the row above in the same column when
			// that cell is empty. Row 0 has no branch and never moves.
			if(doCountU < 1){	
				foreach(GameObject mark in MarksInGame){
					Q_ID q = mark.transform.parent.GetComponent<Q_ID>();
					// Row 1 pieces go to row 0; for example, a piece in cell 1_3 moves to 0_3 if
					// 0_3 has no mark.
					if(q.id_Row == 1){
						if(q.id_Col == 0 && marks[0,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,0].transform;
							marks[0,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[0,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,1].transform;
							marks[0,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[0,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,2].transform;
							marks[0,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[0,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,3].transform;
							marks[0,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[0,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,4].transform;
							marks[0,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Row == 2){
						if(q.id_Col == 0 && marks[1,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,0].transform;
							marks[1,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[1,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,1].transform;
							marks[1,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[1,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,2].transform;
							marks[1,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[1,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,3].transform;
							marks[1,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[1,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,4].transform;
							marks[1,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Row == 3){
						if(q.id_Col == 0 && marks[2,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,0].transform;
							marks[2,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[2,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,1].transform;
							marks[2,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[2,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,2].transform;
							marks[2,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[2,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,3].transform;
							marks[2,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[2,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,4].transform;
							marks[2,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					// Row 4 pieces go to row 3. A row 3 cell emptied earlier in this pass makes
					// room here only if its piece came earlier in the list.
					if(q.id_Row == 4){
						if(q.id_Col == 0 && marks[3,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,0].transform;
							marks[3,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 1 && marks[3,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,1].transform;
							marks[3,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 2 && marks[3,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,2].transform;
							marks[3,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 3 && marks[3,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,3].transform;
							marks[3,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Col == 4 && marks[3,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,4].transform;
							marks[3,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
				}
				// Ends the up pass the same way: the counter becomes 1 and the next frame spawns.
				doCountU++;
			}
			if(doCountL == 1){
				SpawnNew();
			}
			// A left pass works on columns rather than rows. Each piece in columns 1 to 4 steps to
			// the column before it in the same row when that cell is empty; column 0 has no
			// branch.
			if(doCountL < 1){			
				foreach(GameObject mark in MarksInGame){
					Q_ID q = mark.transform.parent.GetComponent<Q_ID>();
					// Here the outer test is the column and the inner one the row, the reverse of
					// the up and down blocks. The target is marks[row, col - 1].
					if(q.id_Col == 1){
						if(q.id_Row == 0 && marks[0,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,0].transform;
							marks[0,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,0].transform;
							marks[1,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,0].transform;
							marks[2,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,0].transform;
							marks[3,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,0].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,0].transform;
							marks[4,0].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,0].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Col == 2){
						if(q.id_Row == 0 && marks[0,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,1].transform;
							marks[0,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,1].transform;
							marks[1,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,1].transform;
							marks[2,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,1].transform;
							marks[3,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,1].transform;
							marks[4,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Col == 3){
						if(q.id_Row == 0 && marks[0,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,2].transform;
							marks[0,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,2].transform;
							marks[1,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,2].transform;
							marks[2,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,2].transform;
							marks[3,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,2].transform;
							marks[4,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					// Column 4 pieces go to column 3; for example, 2_4 moves to 2_3.
					if(q.id_Col == 4){
						if(q.id_Row == 0 && marks[0,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,3].transform;
							marks[0,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,3].transform;
							marks[1,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,3].transform;
							marks[2,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,3].transform;
							marks[3,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,3].transform;
							marks[4,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
				}
				// Marks the left pass done; the spawn follows on the next frame.
				doCountL++;
			}
			// Spawn step for the right counter, the last of the four checked each frame.
			if(doCountR == 1){
				SpawnNew();
			}
			// A right pass: each piece in columns 0 to 3 steps to the next column in the same row
			// when that cell is empty. Column 4 has no branch, so pieces at the right edge stay.
			if(doCountR < 1){			
			foreach(GameObject mark in MarksInGame){
				Q_ID q = mark.transform.parent.GetComponent<Q_ID>();
					// Only one inner branch can match per piece, because q is not reassigned
					// after the move, so a piece never moves two cells in one pass.
					if(q.id_Col == 0){
						// Column 0 pieces go to column 1; for example, 0_0 moves to 0_1.
						if(q.id_Row == 0 && marks[0,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,1].transform;
							marks[0,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,1].transform;
							marks[1,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,1].transform;
							marks[2,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,1].transform;
							marks[3,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,1].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,1].transform;
							marks[4,1].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,1].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Col == 1){
						if(q.id_Row == 0 && marks[0,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,2].transform;
							marks[0,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,2].transform;
							marks[1,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,2].transform;
							marks[2,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,2].transform;
							marks[3,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,2].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,2].transform;
							marks[4,2].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,2].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					if(q.id_Col == 2){
						if(q.id_Row == 0 && marks[0,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,3].transform;
							marks[0,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,3].transform;
							marks[1,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,3].transform;
							marks[2,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,3].transform;
							marks[3,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,3].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,3].transform;
							marks[4,3].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,3].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
					// Column 3 is the last column that moves; its pieces go to column 4.
					if(q.id_Col == 3){
						if(q.id_Row == 0 && marks[0,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[0,4].transform;
							marks[0,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[0,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 1 && marks[1,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[1,4].transform;
							marks[1,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[1,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 2 && marks[2,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[2,4].transform;
							marks[2,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[2,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 3 && marks[3,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[3,4].transform;
							marks[3,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[3,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
						if(q.id_Row == 4 && marks[4,4].GetComponent<Q_ID>().mark == null){
							q.mark = null;
							mark.transform.parent = marks[4,4].transform;
							marks[4,4].GetComponent<Q_ID>().mark = mark;
							Vector3 pos = marks[4,4].transform.position;
							pos.y = mark.transform.position.y;
							iTween.MoveTo(mark, pos, speed);
						}
					}
				}
				// Ends the right pass with the counter at 1. On the next frame the check above
				// calls SpawnNew, which resets all four counters to 6 and re-arms every swipe
				// handler.
				doCountR++;
			}
		}
	}
}
