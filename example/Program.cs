// The start: does the engine's part for the game and for iTween's sample scene. It builds the scene,
// runs its frames and takes typed moves.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
	static readonly string[] colours = { "red", "green", "blue", "yellow" };
	const string usage = "usage: dotnet run --project example [-- GRID_SIZE (2 or more, default 5) | sample]";
	const string help = "w a s d: press that key; up down left right: swipe; q: quit";
	const string sampleHelp = "empty line: run half a second; click: click the button; q: quit";

	public static int Main(string[] args)
	{
		if (args.Length == 1 && args[0] == "sample") { return RunSample(); }
		int size = 5;
		if (args.Length > 1 || args.Length == 1 && (!int.TryParse(args[0], out size) || size < 2))
		{
			Console.WriteLine(usage);
			return 2;
		}
		general game = Board(size);
		RunFrames(1);
		Console.WriteLine(Show(game));
		string line;
		while ((line = Console.ReadLine()?.Trim()) != null && line != "q")
		{
			switch (line)
			{
				case "w": Engine.Press(KeyCode.W); break;
				case "a": Engine.Press(KeyCode.A); break;
				case "s": Engine.Press(KeyCode.S); break;
				case "d": Engine.Press(KeyCode.D); break;
				case "up": case "down": case "left": case "right":
					game.gameObject.SendMessage("OnSwipe" + char.ToUpper(line[0]) + line.Substring(1));
					break;
				default: Console.WriteLine(help); continue;
			}
			RunFrames(1);
			Console.WriteLine(Show(game));
		}
		return 0;
	}

	/// <summary>
	/// A new scene: the board object with general, its four piece prefabs and the two score labels,
	/// and gridSize × gridSize cells named row_col under it; each corner takes one colour.
	/// </summary>
	public static general Board(int gridSize)
	{
		Engine.Reset();
		GameObject board = new GameObject("board");
		general game = board.AddComponent<general>();
		game.GridSize = gridSize;
		game.speed = .2f;
		game.curS = new GameObject("curS").AddComponent<UILabel>();
		game.BestS = new GameObject("BestS").AddComponent<UILabel>();
		game.ColorMarkPrefabs = new Transform[colours.Length];
		for (int i = 0; i < colours.Length; i++)
		{
			GameObject piece = Engine.Prefab(colours[i]);
			piece.AddComponent<Mark>().col = colours[i];
			game.ColorMarkPrefabs[i] = piece.transform;
		}
		int last = gridSize - 1;
		string[] corners = { "0_0", "0_" + last, last + "_0", last + "_" + last };
		for (int row = 0; row < gridSize; row++)
		{
			for (int col = 0; col < gridSize; col++)
			{
				GameObject cell = new GameObject(row + "_" + col);
				cell.transform.parent = board.transform;
				cell.transform.position = new Vector3(col, 0, -row);
				Q_ID id = cell.AddComponent<Q_ID>();
				id.id_Row = row;
				id.id_Col = col;
				id.GridSize = gridSize;
				int corner = Array.IndexOf(corners, cell.name);
				id.colorDestroy = corner < 0 ? null : colours[corner];
			}
		}
		return game;
	}

	static int RunSample()
	{
		Sample();
		Engine.Frame();
		GUILayout.Drawn.ForEach(Console.WriteLine);
		Transform sphere = GameObject.Find("Sphere").transform, cube = GameObject.Find("Cube").transform;
		string line;
		while ((line = Console.ReadLine()?.Trim()) != null && line != "q")
		{
			if (line == "")
			{
				RunFrames(.5f);
				Console.WriteLine($"t={Time.time:0.00} sphere x={sphere.position.x:0.00} cube x={cube.eulerAngles.x:0.0}");
			}
			else if (line == "click")
			{
				GUILayout.Click();
				Engine.Frame();
			}
			else { Console.WriteLine(sampleHelp); }
		}
		return 0;
	}

	/// <summary>A new scene: a Sphere with MoveSample, a Cube with RotateSample and an object with SampleInfo.</summary>
	public static void Sample()
	{
		Engine.Reset();
		new GameObject("Sphere").AddComponent<MoveSample>();
		new GameObject("Cube").AddComponent<RotateSample>();
		new GameObject("Info").AddComponent<SampleInfo>();
	}

	public static void RunFrames(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) { Engine.Frame(); }
	}

	/// <summary>Row 0 on top: a piece is its colour's initial in capitals, an empty corner its colour's in lower case.</summary>
	static string Show(general game)
	{
		StringBuilder text = new StringBuilder();
		for (int row = 0; row < game.GridSize; row++)
		{
			for (int col = 0; col < game.GridSize; col++)
			{
				Q_ID id = game.marks[row, col].GetComponent<Q_ID>();
				text.Append(id.mark != null ? char.ToUpper(id.mark.GetComponent<Mark>().col[0]) : id.colorDestroy?[0] ?? '.');
			}
			text.AppendLine();
		}
		return text.Append("Score " + game.curS.text + "  Best " + game.BestS.text).ToString();
	}
}
