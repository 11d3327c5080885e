/// <summary>
/// Sound effects of the menu, played by MenuManager.makeSound.
/// </summary>
public static class SoundData {
	public enum MenuSFX { Click, Error, Coin, UpgradeTry, UpgradeFail, UpgradeSuccess, UpgradeDown, RankUp }
}
