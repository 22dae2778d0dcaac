/*
 * Tests the board game by building scenes with Program.Board and driving them through Engine
 * frames, key presses and swipe messages. The constructor fixes the random seed and wipes saved
 * prefs, so every test starts alike. EmptyBoard and Place set up a known layout by hand. Tests
 * then read each piece's cell from its parent's name and check the cell's mark link, the piece
 * count and the score labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	public GameTests()
	{
		// A fixed seed makes every run draw the same sequence from Random.Range, so pieces the
		// game adds land in the same places each time.
		Random.InitState(7);
		// This also rewrites PlayerPrefs.txt in the working directory, so a best score saved by an
		// earlier test cannot carry over.
		PlayerPrefs.DeleteAll();
	}

	/// <summary>The example's 5×5 board after its first frame, with the start's pieces taken off.</summary>
	static general EmptyBoard()
	{
		general game = Program.Board(5);
		// Start pieces only exist after the first frame has run Awake and Start, so they can be
		// cleared only now.
		Engine.Frame();
		foreach (GameObject piece in game.MarksInGame)
		{
			piece.transform.parent.GetComponent<Q_ID>().mark = null;
			// Destroy only queues the piece until the end of the next frame, so the cell link and
			// the list are cleared by hand at once.
			Object.Destroy(piece);
		}
		game.MarksInGame.Clear();
		return game;
	}

	/// <summary>Puts a piece of the prefab's colour on a cell, as general does.</summary>
	static GameObject Place(general game, int row, int col, int colour)
	{
		Transform cell = game.marks[row, col].transform;
		// Instantiate returns the copy's Transform typed as Object; the copy starts un-awoken, so
		// it gets Awake and Start on the next frame.
		Transform piece = Object.Instantiate(game.ColorMarkPrefabs[colour], cell.position, game.rot_marks) as Transform;
		// Cell reads this parent's name back as "row_col".
		piece.parent = cell;
		cell.GetComponent<Q_ID>().mark = piece.gameObject;
		game.MarksInGame.Add(piece.gameObject);
		return piece.gameObject;
	}

	static string Cell(GameObject piece) => piece.transform.parent.gameObject.name;

	[Fact]
	public void TheStartPutsTwoPiecesOnTheirCellsAtScoreZero()
	{
		general game = Program.Board(5);
		Engine.Frame();
		Assert.Equal(2, game.MarksInGame.Count);
		Assert.All(game.MarksInGame, piece => Assert.Same(piece, piece.transform.parent.GetComponent<Q_ID>().mark));
		Assert.Equal("0", game.curS.text);
	}

	[Fact]
	public void AKeyAndASwipeEachSlideThePiecesOneCellThenAddOnePiece()
	{
		var moves = new (System.Action move, int rows, int cols)[]
		{
			(() => Engine.Press(KeyCode.W), -1, 0),
			(() => Engine.Press(KeyCode.A), 0, -1),
			(() => GameObject.Find("board").SendMessage("OnSwipeDown"), 1, 0),
			(() => GameObject.Find("board").SendMessage("OnSwipeRight"), 0, 1),
		};
		foreach (var (move, rows, cols) in moves)
		{
			general game = EmptyBoard();
			GameObject first = Place(game, 2, 2, 0), second = Place(game, 1, 3, 1);
			move();
			// After one frame each piece is already one cell over while the count is still 2; the
			// added piece only shows up on the following frame.
			Engine.Frame();
			Assert.Equal((2 + rows) + "_" + (2 + cols), Cell(first));
			Assert.Equal((1 + rows) + "_" + (3 + cols), Cell(second));
			Assert.Same(first, game.marks[2 + rows, 2 + cols].GetComponent<Q_ID>().mark);
			Assert.Null(game.marks[2, 2].GetComponent<Q_ID>().mark);
			Assert.Equal(2, game.MarksInGame.Count);
			Engine.Frame();
			Assert.Equal(3, game.MarksInGame.Count);
		}
	}

	[Fact]
	public void APieceAtTheEdgeOrBehindATakenCellStays()
	{
		general game = EmptyBoard();
		GameObject edge = Place(game, 0, 2, 0), behind = Place(game, 1, 2, 1);
		Engine.Press(KeyCode.W);
		// At 0.02 s a frame, this is 5 frames.
		Program.RunFrames(.1f);
		Assert.Equal("0_2", Cell(edge));
		Assert.Equal("1_2", Cell(behind));
		Assert.Equal(3, game.MarksInGame.Count);
	}

	[Fact]
	public void APieceOnTheCornerOfItsColourScoresOnceAndTheBestOutlivesTheScene()
	{
		general game = EmptyBoard();
		GameObject red = Place(game, 0, 1, 0);
		Engine.Press(KeyCode.A);
		// Red (colour 0) at 0_1 slides left onto 0_0, the corner Board gives red, and is removed
		// there, scoring 1.
		Program.RunFrames(1);
		Assert.DoesNotContain(red, game.MarksInGame);
		Assert.Null(game.marks[0, 0].GetComponent<Q_ID>().mark);
		Assert.Equal("1", game.curS.text);
		Assert.Equal("1", game.BestS.text);

		// Board resets the scene, but PlayerPrefs stays on disk, so Best still shows 1 while Score
		// starts at 0.
		game = Program.Board(5);
		Engine.Frame();
		Assert.Equal("0", game.curS.text);
		Assert.Equal("1", game.BestS.text);
	}

	[Fact]
	public void OnAFullBoardAMoveChangesNothing()
	{
		general game = Program.Board(5);
		Engine.Frame();
		for (int row = 0; row < 5; row++)
		{
			for (int col = 0; col < 5; col++)
			{
				// Cells are filled with colour 1, around the two start pieces, until none is
				// empty.
				if (game.marks[row, col].GetComponent<Q_ID>().mark == null) { Place(game, row, col, 1); }
			}
		}
		var cells = game.MarksInGame.Select(Cell).ToList();
		Engine.Press(KeyCode.D);
		Program.RunFrames(1);
		Assert.Equal(cells, game.MarksInGame.Select(Cell));
	}

	[Fact]
	public void AnEmptyBoardGetsAPieceOnTheNextFrame()
	{
		general game = EmptyBoard();
		Engine.Frame();
		GameObject piece = Assert.Single(game.MarksInGame);
		Assert.Same(piece, piece.transform.parent.GetComponent<Q_ID>().mark);
	}

	[Fact]
	public void EachCellIsLinkedToItsNeighboursAndToNullOffTheBoard()
	{
		general game = Program.Board(5);
		Engine.Frame();
		// Off-board positions map to null, the value each edge cell's missing neighbour must hold.
		GameObject Cell(int row, int col) => row < 0 || row > 4 || col < 0 || col > 4 ? null : game.marks[row, col];
		for (int row = 0; row < 5; row++)
		{
			for (int col = 0; col < 5; col++)
			{
				Q_ID id = game.marks[row, col].GetComponent<Q_ID>();
				Assert.Same(Cell(row, col - 1), id.Q_Left);
				Assert.Same(Cell(row, col + 1), id.Q_Right);
				Assert.Same(Cell(row - 1, col), id.Q_Up);
				Assert.Same(Cell(row + 1, col), id.Q_Down);
			}
		}
	}
}
