/*
 * Runs a grid board of marks. Start resets the current score, loads the best score, collects cells
 * named "row_col" and places two marks on different random cells. A swipe or W/A/S/D sets a
 * direction counter to 0. The next Update slides each mark one cell that way where the target is
 * empty and raises the counter to 1. On the frame after that, SpawnNew adds a mark, runs every
 * mark's Check and resets the counters to 6.
 */
using UnityEngine;
using System.Collections.Generic;

public class general : MonoBehaviour
{

	public Transform[] ColorMarkPrefabs;
	public Quaternion rot_marks;

	/// <summary>
	/// Indexed [row, column] from objects named "row_col", so marks[i+1,j] is the cell below
	/// marks[i,j].
	/// </summary>
	public GameObject[,] marks;

	public float speed;

	public bool Left = false, Right = false, Up = false, Down = false;

	public int spw, curScore, bestScore;

	public UILabel curS,BestS;

	public GameObject bg;
	public int GridSize;
	public List<GameObject> MarksInGame = new List<GameObject>();

	void Awake()
	{
		marks = new GameObject[GridSize,GridSize];
	}
	void Start()
	{
		// The current score lives in PlayerPrefs under "CS" plus the grid size, and each removed
		// Mark adds one to it; it starts at zero on each Start.
		PlayerPrefs.SetInt ("CS" + GridSize, 0);
		
		if (PlayerPrefs.HasKey ("BS" + GridSize))
		{
			bestScore = PlayerPrefs.GetInt("BS" + GridSize);
			
			BestS.text = bestScore.ToString();
			
		}
		for (int i = 0; i < marks.GetLength(0); i++)
		{
			for (int j = 0; j < marks.GetLength(1); j++)
			{
				marks[i,j] = GameObject.Find (i+"_"+j);
							
			}
		}

		int row1 = Random.Range (0, GridSize);
		int col1 = Random.Range (0, GridSize);

		Transform cell1 = marks[row1, col1].transform;
		
		Vector3 pos1 = cell1.position;
		pos1.y += 1.605119f;

		int row2 = Random.Range (0, GridSize);
		int col2 = Random.Range (0, GridSize);

		

		Transform cell2 = marks[row2, col2].transform;
		
		Vector3 pos2 = cell2.position;
		pos2.y += 1.605119f;
		
		// The int form of Random.Range excludes 4, so indices run from 0 to 3 and the array needs
		// at least four prefabs.
		Transform prefab1 = ColorMarkPrefabs[Random.Range(0,4)];
		Transform prefab2 = ColorMarkPrefabs[Random.Range(0,4)];


		
		// If both picks land on (1,2), cell2 is redrawn once; if it lands there again, the loop
		// keeps redrawing cell1 until the two cells differ.
		if (pos1 == pos2)
		{
			row2 = Random.Range (0, GridSize);
			col2 = Random.Range (0, GridSize);
			
			cell2 = marks[row2, col2].transform;
			
			pos2 = cell2.position;
			pos2.y += 1.605119f;
		}
		
		while (cell1 == cell2)
		{
			row1 = Random.Range (0, GridSize);
			col1 = Random.Range (0, GridSize);
			
			cell1 = marks[row1, col1].transform;
			
			pos1 = cell1.position;
			pos1.y += 1.605119f;
		}


		Transform mark1 = Instantiate(prefab1, pos1, rot_marks) as Transform;
		Transform mark2 = Instantiate(prefab2, pos2, rot_marks) as Transform;
		
		iTween.ScaleTo (mark1.gameObject, new Vector3(.6521039f, .6521039f, 1.63491f), .4f);
		iTween.ScaleTo (mark2.gameObject, new Vector3(.6521039f, .6521039f, 1.63491f), .4f);
		
		// Parenting is required: Mark.Check reads the parent's Q_ID, and Mark's removal reaches
		// this component through parent.parent.
		mark1.transform.parent = cell1;
		mark2.transform.parent = cell2;
		
		cell1.GetComponent<Q_ID>().mark = mark1.gameObject;
		cell2.GetComponent<Q_ID>().mark = mark2.gameObject;
		
		MarksInGame.Add (mark1.gameObject);
		MarksInGame.Add (mark2.gameObject);

	}
	
	/// <summary>
	/// Each counter is 6 when idle, 0 when a slide is requested and 1 when a spawn is due; input is
	/// taken only while the counter is above 1.
	/// </summary>
	public int doCountD = 6, doCountL = 6, doCountR = 6, doCountU = 6;

	void OnSwipeRight()
	{
		if (doCountR > 1){
			doCountR = 0;
			}
	}

	void OnSwipeLeft()
	{
		if (doCountL > 1){
			doCountL = 0;
		}
	}

	void OnSwipeUp()
	{
		if (doCountU > 1){
			doCountU = 0;
		}
	}
	
	void OnSwipeDown()
	{
		if (doCountD > 1){
			doCountD = 0;
		}
	}

	/// <summary>
	/// Returns at once on a full board. Otherwise it calls itself again until it draws an empty
	/// cell. Repeated Check calls on those retries start removal at most once per mark.
	/// </summary>
	void SpawnNew ()
	{
		if (MarksInGame.Count != GridSize*GridSize)
		{

		foreach (GameObject _mark in MarksInGame)
		{
			_mark.GetComponent<Mark>().Check ();
		}



		// Resetting to idle stops the counter that triggered this call from firing again.
		doCountR = 6;
		doCountD = 6;
		doCountL = 6;
		doCountU = 6;

		int row1 = Random.Range (0, GridSize);
		int col1 = Random.Range (0, GridSize);

		Transform cell1 = marks[row1, col1].transform;

		if(cell1.GetComponent<Q_ID>().mark == null)
		{
		
			Vector3 pos1 = cell1.position;
			pos1.y += 1.605119f;
			
			
			
			Transform prefab1 = ColorMarkPrefabs[Random.Range(0,4)];
			
			Transform mark1 = Instantiate(prefab1, pos1, rot_marks) as Transform;
			
			iTween.ScaleTo (mark1.gameObject, new Vector3(.6521039f, .6521039f, 1.63491f), .4f);

			
			mark1.transform.parent = cell1;
			
			cell1.GetComponent<Q_ID>().mark = mark1.gameObject;
			MarksInGame.Add (mark1.gameObject);

		
		foreach (GameObject _mark in MarksInGame)
		{
				
				_mark.GetComponent<Mark>().Check ();
				
		}

		}
		else
		{
			SpawnNew();
		}
		}
	}


	void Update ()
	{

		if (Input.GetKeyDown(KeyCode.W) && doCountU > 1){doCountU = 0;}
		if (Input.GetKeyDown(KeyCode.A) && doCountL > 1){doCountL = 0;}
		if (Input.GetKeyDown(KeyCode.S) && doCountD > 1){doCountD = 0;}
		if (Input.GetKeyDown(KeyCode.D) && doCountR > 1){doCountR = 0;}
		
		if (MarksInGame.Count == 0)
		{
			SpawnNew (); 
			foreach (GameObject _mark in MarksInGame)
			{
				_mark.GetComponent<Mark>().Check ();
			}
		}
		
		// Reads back the score that Marks raise, and stores a best score under "BS" plus the grid
		// size when the key is missing or the score is exceeded.
		curScore = PlayerPrefs.GetInt ("CS" + GridSize);

		if (!PlayerPrefs.HasKey("BS"+GridSize)){BestS.text = curScore.ToString();PlayerPrefs.SetInt ("BS" + GridSize, curScore);}


		if (PlayerPrefs.HasKey ("BS" + GridSize) && curScore > bestScore)
		{
			BestS.text = curS.text;			
			PlayerPrefs.SetInt ("BS" + GridSize, curScore);
		}
		curS.text = curScore.ToString();

		if (MarksInGame.Count != GridSize*GridSize)
			{
			if (doCountD == 1){SpawnNew();}
			// Down pass: each mark moves into the cell one row below if that cell is empty.
			// Because q is read only once, a mark moves at most one cell per swipe. On a grid of
			// 4, a mark in 1_2 with 2_2 empty is reparented to 2_2.
			if (doCountD < 1)
			{
			foreach (GameObject _mark in MarksInGame)
			{
					Q_ID q = _mark.transform.parent.GetComponent<Q_ID>();
					// The loop stops at GridSize-2 because the bottom row has no cell below it.
					for (int i = 0; i < GridSize-1; i++)
					{
						if (q.id_Row == i)
						{
							for (int j = 0; j < GridSize; j++)
							{
								if (q.id_Col == j && marks[i+1,j].GetComponent<Q_ID>().mark == null)
								{
									
									q.mark = null;
									_mark.transform.parent = marks[i+1,j].transform;
									marks[i+1,j].GetComponent<Q_ID>().mark = _mark;
									Vector3 pos = marks[i+1,j].transform.position;
									// Keeping the mark's height means the tween only slides it
									// across the board.
									pos.y = _mark.transform.position.y;
									iTween.MoveTo (_mark, pos, speed);
								}
							}
						}
					}
				}
				// Raising the counter from 0 to 1 makes the next frame call SpawnNew.
				doCountD ++;
			}

if (doCountU == 1){SpawnNew();}
			
			// Same as the down pass but toward the row above, so row 0 is skipped.
			if (doCountU < 1)
			{
				foreach (GameObject _mark in MarksInGame)
				{
					Q_ID q = _mark.transform.parent.GetComponent<Q_ID>();
					for (int i = 1; i < GridSize; i++)
						{
							if (q.id_Row == i)
							{
								for (int j = 0; j < GridSize; j++)
								{
									if (q.id_Col == j && marks[i-1,j].GetComponent<Q_ID>().mark == null)
									{
										
										q.mark = null;
										_mark.transform.parent = marks[i-1,j].transform;
										marks[i-1,j].GetComponent<Q_ID>().mark = _mark;
										Vector3 pos = marks[i-1,j].transform.position;
										pos.y = _mark.transform.position.y;
										iTween.MoveTo (_mark, pos, speed);
									}
								}
							}
						}

				}
				doCountU ++;
			}




			if (doCountL == 1){SpawnNew();}
			
			// The left pass compares columns: a mark in column i moves to column i-1 of its row,
			// and column 0 stays put.
			if (doCountL < 1)
			{
				
				foreach (GameObject _mark in MarksInGame)
				{
					Q_ID q = _mark.transform.parent.GetComponent<Q_ID>();
					for (int i = 1; i < GridSize; i++)
					{
						if (q.id_Col == i)
						{
							for (int j = 0; j < GridSize; j++)
							{
								if (q.id_Row == j && marks[j,i-1].GetComponent<Q_ID>().mark == null)
								{
									
									q.mark = null;
									_mark.transform.parent = marks[j,i-1].transform;
									marks[j,i-1].GetComponent<Q_ID>().mark = _mark;
									Vector3 pos = marks[j,i-1].transform.position;
									pos.y = _mark.transform.position.y;
									iTween.MoveTo (_mark, pos, speed);
								}
							}
						}
					}

				}
				doCountL ++;
			}
			


			
			if (doCountR == 1){SpawnNew();}
			
			// The right pass moves a mark to column i+1, and the last column is skipped.
			if (doCountR < 1)
			{
				foreach (GameObject _mark in MarksInGame)
				{
					Q_ID q = _mark.transform.parent.GetComponent<Q_ID>();
					for (int i = 0; i < GridSize-1; i++)
					{
						if (q.id_Col == i)
						{
							for (int j = 0; j < GridSize; j++)
							{
								if (q.id_Row == j && marks[j,i+1].GetComponent<Q_ID>().mark == null)
								{
									
									q.mark = null;
									_mark.transform.parent = marks[j,i+1].transform;
									marks[j,i+1].GetComponent<Q_ID>().mark = _mark;
									Vector3 pos = marks[j,i+1].transform.position;
									pos.y = _mark.transform.position.y;
									iTween.MoveTo (_mark, pos, speed);
								}
							}
						}
					}

				}
				doCountR ++;
			}
		}
	}

}
