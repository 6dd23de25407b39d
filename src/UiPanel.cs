using UnityEngine;

/// <summary>
/// The in-game HUD: gold, energy, inventory buttons and the warp button. Registers itself with
/// GameSystem so purchases and rewards can refresh it.
/// </summary>
public class UiPanel : MonoBehaviour
{
	public ButtonPlatformGold m_goldButton;
	public EnergyUi m_energyUi;
	public ButtonInventory[] m_inventoryButtons = new ButtonInventory[0];
	public SpriteButtonInventory[] m_spriteInventoryButtons = new SpriteButtonInventory[0];
	public ButtonWarp m_warpButton;

	void Start()
	{
		GameSystem.setInGamePanel(this);
		m_energyUi.init();
		onRefreshUiPanel();
	}

	public void onRefreshUiPanel()
	{
		m_goldButton.updateGoldAmount();

		m_energyUi.updateEnergyAmount();
		m_energyUi.updateEnergyImage();
		m_energyUi.checkEnergyNeedWarn();

		foreach(ButtonInventory _button in m_inventoryButtons)
			_button.updateAmount();
		foreach(SpriteButtonInventory _button in m_spriteInventoryButtons)
			_button.updateAmount();

		m_warpButton.updateMagnetDisplayIfAny();
		m_warpButton.updateDisplay();
	}

	//a new max alien opens the warp: the warp button is pressed as a tap would press it
	public void onMaxAlienUseWarp()
	{
		if(m_warpButton.onMouseEnter())
		{
			m_warpButton.onMouseExit();
			m_warpButton.onMouseUp();
		}
	}
}
