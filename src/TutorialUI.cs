using UnityEngine;

/// <summary>
/// The UI root of the tutorial scene: the player's and the enemy's battle panels
/// (children UIPlayer_Panel and UIEnemy_Panel).
/// </summary>
public class TutorialUI : MonoBehaviour {

	UIPlayer_Battle _battle_player;
	UIEnemy_Battle _battle_enemy;

	public UIPlayer_Battle BattlePlayer
	{
		get
		{
			if (_battle_player == null)
				SettingObject();
			return _battle_player;
		}
	}

	public UIEnemy_Battle BattleEnemy
	{
		get
		{
			if (_battle_enemy == null)
				SettingObject();
			return _battle_enemy;
		}
	}

	void SettingObject()
	{
		Transform[] panes = this.GetComponentsInChildren<Transform>();
		foreach (Transform pane in panes)
		{
			if (pane.gameObject.name == "UIPlayer_Panel")
			{
				_battle_player = pane.gameObject.GetComponent<UIPlayer_Battle>();
			}
			else if (pane.gameObject.name == "UIEnemy_Panel")
			{
				_battle_enemy = pane.gameObject.GetComponent<UIEnemy_Battle>();
			}
		}
	}
}
