using System.IO;
using UnityEngine;
using Xunit;

public class SampleTests
{
	static void RunUntil(float seconds)
	{
		while (Time.time < seconds - .001f) { Engine.Frame(); }
	}

	[Fact]
	public void TheSphereGoesOutToXTwoAndComesBack()
	{
		Program.Sample();
		Transform sphere = GameObject.Find("Sphere").transform;
		RunUntil(1.1f);
		Assert.Equal(2, sphere.position.x, .01);
		RunUntil(2.1f);
		Assert.Equal(0, sphere.position.x, .01);
	}

	[Fact]
	public void TheCubeReachesNinetyDegreesAndComesBack()
	{
		Program.Sample();
		Transform cube = GameObject.Find("Cube").transform;
		RunUntil(1.4f);
		Assert.Equal(90, cube.eulerAngles.x, .01);
		RunUntil(2.4f);
		Assert.Equal(0, cube.eulerAngles.x, .01);
	}

	[Fact]
	public void SampleInfoDrawsItsTextsAndButtonAndAClickOpensTheAddress()
	{
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Program.Sample();
		Engine.Frame();
		Assert.StartsWith("iTween can spin", GUILayout.Drawn[0]);
		Assert.Equal("iTween works with C#, JavaScript and Boo. For full documentation and examples visit: [http://itween.pixelplacement.com]", GUILayout.Drawn[1]);
		Assert.Equal("", output.ToString());
		GUILayout.Click();
		Engine.Frame();
		Assert.Equal("OpenURL http://itween.pixelplacement.com", output.ToString().Trim());
	}
}
