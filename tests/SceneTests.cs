/*
 * Builds the three stand-alone scenes through the Scene helpers, after an Engine.Reset, and checks
 * their visible behaviour. The admin web view loads a login page and closing it quits. The demo
 * moves between its screen objects. The benchmark spawns the requested number of labels of the
 * chosen kind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class SceneTests
{
	[Fact]
	public void AdminShowsTheServersLoginPageAndClosingQuits()
	{
		Engine.Reset();
		GameObject root = Scene.BuildAdmin();
		SampleWebView web = root.GetComponentInChildren<SampleWebView>();
		Game.Run(() => web.PageText.Contains("Admin login"), "the admin page");
		root.GetComponentInChildren<AdminMasterPanel>().OnCloseButtonTap();
		// The quit is seen only after a frame has passed.
		Game.Wait(Game.Frame);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void DemoStepsBetweenScreens()
	{
		Engine.Reset();
		DemoNavigationScript demo = Scene.BuildDemo().GetComponentInChildren<DemoNavigationScript>();
		demo.OnNextButtonTap();
		Assert.True(demo.nextObject.activeSelf && !demo.currentObject.activeSelf && !demo.prevObject.activeSelf);
		demo.OnPrevButtonTap();
		Assert.True(demo.prevObject.activeSelf && !demo.currentObject.activeSelf && !demo.nextObject.activeSelf);
	}

	[Fact]
	public void BenchmarkSpawnsTheChosenLabels()
	{
		Engine.Reset();
		// Mode 0 with count 4 should spawn four TextMeshPro labels showing "@".
		Scene.BuildBenchmark(0, 4);
		Game.Wait(Game.Frame);
		Assert.Equal(4, Engine.Roots.Count(o => o.GetComponent<TMPro.TextMeshPro>() is TMPro.TextMeshPro t && t.text == "@"));
		// The engine is reset between the two runs, so objects from the first run are not counted
		// in the second.
		Engine.Reset();
		Scene.BuildBenchmark(1, 3);
		Game.Wait(Game.Frame);
		// Mode 1 uses TextMesh, and each label's MeshRenderer must have a material assigned.
		Assert.Equal(3, Engine.Roots.Count(o => o.GetComponent<TextMesh>() is TextMesh t && t.text == "@" && o.GetComponent<MeshRenderer>().sharedMaterial != null));
	}
}
