using Xunit;

public class StartTests
{
	[Fact]
	public void IntroLeadsToTheMenuWithTheStartingCoins()
	{
		using Play play = new Play();
		play.Run("wait 4");
		Assert.Contains("scene: menu", play.output.ToString());
		Assert.Equal("50", play.Show("UI Root/Base_panel/Gold/Label"));
		Assert.Equal("5,000", play.Show("UI Root/Base_panel/Silver/Label"));
		Assert.Equal("50", play.Show("UI Root/Base_panel/Bomb/Label"));
		Assert.Equal("5", play.Show("UI Root/Base_panel/RemoteCall/Label"));
		Assert.Equal("ACR_13", play.Show("UI Root/Main_panel/Ver_Label"));
	}
}
