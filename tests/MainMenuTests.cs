using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainMenuTests
{
	[Fact]
	public void ModeButtonOpensTheLevelPage()
	{
		Play.Scene("MainMenu");
		Play.Wait(0.5f);
		Play.Tap(700, 350);
		Play.Wait(1);
		Assert.Equal(MenuControl.Mode.normal, MenuControl.GameMode);
		Assert.True(Play.Shows("GUITexture Level0 (180, 360, 160, 160)"));
	}
}
