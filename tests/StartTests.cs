/*
 * Checks that a native callback message reaches the loaded scene's HUD and reports success.
 */
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void AMessageFromTheNativeLayerReachesTheHudOfTheLoadedScene()
	{
		LoadScene();

		FLIPCallbacks.DeliverMessageAction("gems:50");

		Assert.Equal("50", GameHud.GetInstance.coinsLabel.text);
		Assert.Equal(true, FLIPUnityBinding.lastOutcome);
	}
}
