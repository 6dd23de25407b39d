using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartSignsInLoadsTheCloudSlotAndReachesTheMainMenu()
	{
		GameHost.StartToMainMenu();

		Assert.Equal((int)GlobalDefination.Scene.MAIN_MENU, Application.loadedLevel);
		Assert.True(PlayerSaveSystem.getInstance().m_isLoggin);
		Assert.True(PlayerSaveSystem.getInstance().m_dataQuery);
		Assert.False(PopUpManager.Instance.m_mask.activeSelf);
		Assert.NotNull(MainMenu.m_instance);
	}
}
