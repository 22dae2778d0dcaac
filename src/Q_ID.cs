/*
 * Marks a board cell with its row and column, the mark it currently holds, a color string that
 * Mark.Check compares against, and links to its up, down, left and right neighbours. Awake finds
 * each neighbour by the name "row_col", so neighbour objects must already exist under that naming
 * for the links to be set.
 */
using UnityEngine;

public class Q_ID : MonoBehaviour
{
	public int id_Col,id_Row;
	public GameObject mark;
	public GameObject Q_Left, Q_Right, Q_Up, Q_Down;
	public string colorDestroy;
	public int GridSize;
	
	/// <summary>
	/// Edge cells skip links that would fall outside the grid and leave them null; the ids and
	/// GridSize must already be set on the component when Awake runs.
	/// </summary>
	void Awake () {

		if (id_Row == 0)
		{	
			if (id_Col == 0)
			{
				Q_Right = GameObject.Find (""+id_Row+"_"+(id_Col+1));
				Q_Down = GameObject.Find (""+(id_Row+1)+"_"+id_Col);
			}
			if (id_Col > 0 && id_Col < GridSize-1)
			{
				Q_Right = GameObject.Find (""+id_Row+"_"+(id_Col+1));
				Q_Down = GameObject.Find (""+(id_Row+1)+"_"+id_Col);
				Q_Left = GameObject.Find (""+id_Row+"_"+(id_Col-1));
			}
			if (id_Col == GridSize-1)
			{
				Q_Down = GameObject.Find (""+(id_Row+1)+"_"+id_Col);
				Q_Left = GameObject.Find (""+id_Row+"_"+(id_Col-1));
			}
		}
		// Example on a grid of 4: row 2, column 0 gets Up 1_0, Right 2_1 and Down 3_0, and no
		// Left.
		if (id_Row > 0 && id_Row < GridSize-1)
		{	
			if (id_Col == 0)
			{
				Q_Up = GameObject.Find (""+(id_Row-1)+"_"+id_Col);
				Q_Right = GameObject.Find (""+id_Row+"_"+(id_Col+1));
				Q_Down = GameObject.Find (""+(id_Row+1)+"_"+id_Col);
			}
			if (id_Col > 0 && id_Col < GridSize-1)
			{
				Q_Up = GameObject.Find (""+(id_Row-1)+"_"+id_Col);
				Q_Right = GameObject.Find (""+id_Row+"_"+(id_Col+1));
				Q_Down = GameObject.Find (""+(id_Row+1)+"_"+id_Col);
				Q_Left = GameObject.Find (""+id_Row+"_"+(id_Col-1));
			}
			if (id_Col == GridSize-1)
			{
				Q_Up = GameObject.Find (""+(id_Row-1)+"_"+id_Col);
				Q_Down = GameObject.Find (""+(id_Row+1)+"_"+id_Col);
				Q_Left = GameObject.Find (""+id_Row+"_"+(id_Col-1));
			}
		}	
		if (id_Row == GridSize-1)
		{	
			if (id_Col == 0)
			{
				Q_Up = GameObject.Find (""+(id_Row-1)+"_"+id_Col);
				Q_Right = GameObject.Find (""+id_Row+"_"+(id_Col+1));
			}
			if (id_Col > 0 && id_Col < GridSize-1)
			{
				Q_Up = GameObject.Find (""+(id_Row-1)+"_"+id_Col);
				Q_Right = GameObject.Find (""+id_Row+"_"+(id_Col+1));
				Q_Left = GameObject.Find (""+id_Row+"_"+(id_Col-1));
			}
			if (id_Col == GridSize-1)
			{
				Q_Up = GameObject.Find (""+(id_Row-1)+"_"+id_Col);
				Q_Left = GameObject.Find (""+id_Row+"_"+(id_Col-1));
			}
		}	
	}
}
