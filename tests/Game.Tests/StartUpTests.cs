using Xunit;

public class StartUpTests
{
	[Fact]
	public void BootWithoutPlayerGoesToTerms()
	{
		using (GameRun game = new GameRun()) {
			game.Play("wait 70", "until [scene] Scene_StartRoomMain");
		}
	}
}
