/*
 * Runs the tween sample scene frame by frame, checking the sphere's move and the cube's turn, and
 * what SampleInfo draws and prints once its button is clicked.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SampleTests
{
	static void RunUntil(float seconds)
	{
		// Time.time is frames × 0.02 in float, so the 0.001 margin stops on the frame meant rather
		// than one frame later.
		while (Time.time < seconds - .001f) { Engine.Frame(); }
	}

	/// <summary>The tween's value reaches far once its delay and one second have gone, and is back one second later.</summary>
	static void GoesOutAndBack(string name, System.Func<Transform, float> value, float delay, float far)
	{
		Program.Sample();
		Transform transform = GameObject.Find(name).transform;
		RunUntil(delay + 1);
		Assert.Equal(far, value(transform), .01);
		RunUntil(delay + 2);
		Assert.Equal(0, value(transform), .01);
	}

	[Fact]
	public void TheSphereGoesOutToXTwoAndComesBack() => GoesOutAndBack("Sphere", sphere => sphere.position.x, .1f, 2);

	[Fact]
	public void TheCubeReachesNinetyDegreesAndComesBack() => GoesOutAndBack("Cube", cube => cube.eulerAngles.x, .4f, 90);

	[Fact]
	public void SampleInfoDrawsItsTextsAndButtonAndAClickOpensTheAddress()
	{
		StringWriter output = new StringWriter();
		// Console output is captured so that OpenURL's printed line can be checked.
		System.Console.SetOut(output);
		Program.Sample();
		Engine.Frame();
		Assert.StartsWith("iTween can spin", GUILayout.Drawn[0]);
		Assert.Equal("iTween works with C#, JavaScript and Boo. For full documentation and examples visit: [http://itween.pixelplacement.com]", GUILayout.Drawn[1]);
		// Nothing is printed until the button has been clicked.
		Assert.Equal("", output.ToString());
		GUILayout.Click();
		Engine.Frame();
		Assert.Equal("OpenURL http://itween.pixelplacement.com", output.ToString().Trim());
	}
}
