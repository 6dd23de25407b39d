/*
 * Shows max-level "supreme" aliens as tiles laid along a snake path, and animates newly earned
 * ones into it. initAliensPanel must run first: it creates the list and places the stored aliens,
 * with the last array element at (0,0). generateMaxAlien records the new alien in player data and
 * the boost system, then opens the reward popup. It creates the new tile hidden at the slot given
 * by the flying count and moves each older tile one step along the path through the move system.
 * The popup callbacks freeze and then refresh the wormhole button, and checkAliensEvolve later
 * reveals the hidden tiles and resets the flying count.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighestAlienPanel : MonoBehaviour {

	public GameObject m_tilePrefab;
	public Vector3 m_startPos = new Vector3(-122f, 213f, 94f);
	public Vector2 m_tileSize = new Vector2(60f, 60f);
	public MovementSystem m_moveSystem;
	public int m_maxAlienPerRow = 5;
	public ButtonWarp m_wormHolePart;
	public UiPanel m_uiPanelScript;

	public struct MaxAlienShowCaseStruct
	{
		public int m_row;
		public int m_column;
		public SupremeScript m_script;
		public SupremeScript.SUPREME_TYPE m_type;
		/// <summary>
		/// Index of this tile's entry in the move system, filled when a move is first added so
		/// later calls can retarget it.
		/// </summary>
		public int m_moveIndex;
	}

	protected List<MaxAlienShowCaseStruct> m_maxAlienList;
	/// <summary>
	/// Number of new tiles created since the last checkAliensEvolve; they are always the last
	/// entries of m_maxAlienList.
	/// </summary>
	protected int m_flyingAlienCount;
	protected bool m_beforeClosePopWarpPowerStatus;
	protected bool m_alienFlyHigh;

	public Vector3 generateMaxAlien()
	{
		SupremeScript.SUPREME_TYPE alienType = PlayerSystem.getInstance().getMetaData().getNextEvolveAlien();
		// The analytics events are sent only when the species achievement counter equals 1.
		if(PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.ALIEN_SPECIES,string.Empty) == 1)
		{
			GAAgent.Instance.sendEvent("HiveMode_First_Supreme_Alien", "GameCount", PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT,string.Empty).ToString(), 1L);
			GAAgent.Instance.sendEvent("HiveMode_First_Supreme_Alien", "Level", PlayerSystem.getInstance().getGameData().getLvlValue().ToString(), 1L);
		}
		
		PlayerSystem.getInstance().getMetaData().addGeneratedAlienType(alienType);
		BoostSystem.Instance.addNewAlien(alienType);
		//modify achievement
		PlayerSystem.getInstance().getMetaData().setIntoAchievement(GlobalDefination.AchievementType.EVOLVE,alienType.ToString(),1);

		
		// Clears the completion callback of any reward popup of this type already held by the
		// manager before the new one is stacked and given its callbacks.
		PopUpMaxAlien pop = MonoSingleton<PopUpManager>.Instance.getPopUpByType(GlobalDefination.PopType.POP_MAX_ALIEN_REWARD) as PopUpMaxAlien;
		if(pop != null)
		{
			pop.setTheCallback(null);
		}
		
		PopUpMaxAlien maxAlienPop = MonoSingleton<PopUpManager>.Instance.stackPop(GlobalDefination.PopType.POP_MAX_ALIEN_REWARD) as PopUpMaxAlien;
		
		maxAlienPop.setAlienDetail(alienType,false,true);
		maxAlienPop.setAppearingCallback(onMaxAlienAppeared);
		maxAlienPop.setTheCallback(onMaxAlienAdded);
		
		m_alienFlyHigh = true;

		// Warp state is captured now so onMaxAlienAdded only calls onMaxAlienUseWarp if warp was
		// off before the popup opened.
		m_beforeClosePopWarpPowerStatus = PlayerSystem.getInstance().getGameData().isWarpActive();
		
		PlayerSystem.getInstance().getGameData().addMaxLevelAlienValue(alienType);


		// Incremented before createAlien so the first new tile gets count 1, which
		// getLocationByFlyingCount maps to (0,0).
		m_flyingAlienCount++;

		Vector3 position = createAlien(alienType, m_flyingAlienCount,false);
		
		moveAliensNextPlace();
		return position;
	}

	protected void onMaxAlienAppeared()
	{
		PlayerSystem.getInstance().getGameData().calcMaxAlienReward();
		m_wormHolePart.setUpdateFreezed(true);
	}

	protected void onMaxAlienAdded()
	{
		m_alienFlyHigh = false;
		m_wormHolePart.maxAlienTypeTriggered();
		m_wormHolePart.setUpdateFreezed(false);
		m_wormHolePart.updateDisplay();

		if(m_beforeClosePopWarpPowerStatus == false)
		{
			m_uiPanelScript.onMaxAlienUseWarp();
		}
	}

	protected void moveAliensNextPlace()
	{
		for(int i=0 ; i < m_maxAlienList.Count ; i++)
		{
			// Skips the still-hidden new tiles at the end of the list; only older tiles shift.
			if(i >= m_maxAlienList.Count - m_flyingAlienCount)
			{
				continue;
			}
			MaxAlienShowCaseStruct maximumData = m_maxAlienList[i];
			Pos alienNextPos = getNextLocation(maximumData.m_row, maximumData.m_column);
			maximumData.m_row = alienNextPos.y;
			maximumData.m_column = alienNextPos.x;

			// With more than one tile in flight, older tiles already have move data from an
			// earlier call, so only their target is changed. Otherwise fresh 0.4 s move data is
			// added and its index stored.
			if(m_flyingAlienCount > 1)
			{
				m_moveSystem.resetMoveDataTargetDestination(maximumData.m_moveIndex, getPositionByLocation(maximumData.m_row, maximumData.m_column));
			}
			else
			{
				m_moveSystem.addNewMoveData(new MoveData(maximumData.m_script.gameObject, getPositionByLocation(maximumData.m_row, maximumData.m_column), 0.4f, 0f), out maximumData.m_moveIndex);
			}
			
			// The struct is a value copy, so it must be written back for the new row, column and
			// move index to persist.
			m_maxAlienList[i] = maximumData;
		}
	}
	
	public void checkAliensEvolve()
	{
		for(int i=1 ; i <= m_flyingAlienCount ; i++)
		{
			// Walks the last m_flyingAlienCount entries backwards from the end, showing an effect
			// and activating each.
			EffectSystem.addMaxAlienEffect(m_maxAlienList[m_maxAlienList.Count - i].m_script.gameObject.transform.position);
			m_maxAlienList[m_maxAlienList.Count - i].m_script.gameObject.SetActive(true);
		}
		m_flyingAlienCount = 0;
	}

	public bool isAnyAlienFlySky()
	{
		return m_alienFlyHigh;
	}

	protected Vector3 createAlien(SupremeScript.SUPREME_TYPE _type, int column, int row, bool _active = true)
	{
		GameObject go = Object.Instantiate(m_tilePrefab) as GameObject;
		go.name = "MaxAlien-" + m_maxAlienList.Count;
		go.transform.parent = gameObject.transform;

		MaxAlienShowCaseStruct temp;
		temp = new MaxAlienShowCaseStruct();

		temp.m_row = row;
		temp.m_column = column;
		temp.m_script = go.GetComponent<SupremeScript>();
		temp.m_type = _type;

		go.transform.position = getPositionByLocation(row, column);
		go.SetActive(_active);

		temp.m_script.removeCollider();
		temp.m_script.setupTile(_type,0f,TILE_TYPE.STILL);

		m_maxAlienList.Add(temp);
		return go.transform.position;

	}

	protected Vector3 createAlien(SupremeScript.SUPREME_TYPE _type, int flyingCount, bool _active = false)
	{
		// Uses the field rather than the flyingCount argument; both hold the same value at the
		// only call shown.
		Pos pos = getLocationByFlyingCount(m_flyingAlienCount);
		return createAlien(_type, pos.x, pos.y, _active);
	}

	public void initAliensPanel()
	{
		m_maxAlienList = new List<MaxAlienShowCaseStruct>();
		m_flyingAlienCount = 0;

		SupremeScript.SUPREME_TYPE[] aliens = PlayerSystem.getInstance().getGameData().getMaxLevelAlienList();
		int column = 0;
		int row = 0;
		// Iterates from last to first, so the final stored alien takes (0,0) and each earlier one
		// the next snake step.
		for(int i = aliens.Length - 1; i >= 0; i--)
		{
			createAlien(aliens[i], column, row);
			Pos pos = getNextLocation(row, column);
			row = pos.y;
			column = pos.x;
		}
	}

	protected Vector3 getPositionByLocation(int row, int column)
	{
		// With the defaults, row 1 column 2 gives (-122 + 120, 213 + 60, 94) = (-2, 273, 94).
		return m_startPos + new Vector3(column * m_tileSize.x,row * m_tileSize.y,0);
	}

	protected Pos getNextLocation(int row, int column)
	{
		Pos p = new Pos(column, row);

		// Even rows run rightwards and odd rows leftwards. Reaching either end steps up a row in
		// the same column. With 5 per row: (row 0, col 4) goes to (1, 4), and (1, 0) goes to (2,
		// 0).
		if(p.y % 2 == 0)
		{
			if(p.x == m_maxAlienPerRow - 1)
			{
				p.y++;
			}
			else
			{
				p.x++;
			}
		}
		else
		{
			if(p.x == 0)
			{
				p.y++;
			}
			else
			{
				p.x--;
			}
		}
		return p;
	}

	protected Pos getLocationByFlyingCount(int flyCount)
	{
		// Converts a 1-based count into the snake slot of index count-1. With 5 per row, count 6
		// gives index 5: row 1, column 0, mirrored to 4.
		flyCount--;
		int row = flyCount / m_maxAlienPerRow;
		int column = flyCount % m_maxAlienPerRow;
		if(row % 2 == 1)
		{
			column = m_maxAlienPerRow - column - 1;
		}

		return new Pos(column, row);
	}
}
