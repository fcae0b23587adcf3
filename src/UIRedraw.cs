using UnityEngine;

/// <summary>
/// The opening-hand redraw window of every battle (UI/3/Prefabs/UIRedraw, UIRedraw_Panel): the
/// five dealt cards (UIDrawItem children), the time left, the player's gold, the redraw button
/// with its price and the OK button. In the campaign the window counts its own time down; in the
/// net battle StageNetBattle does and calls ClickOk at zero.
/// </summary>
public class UIRedraw : MonoBehaviour {

	/// <summary>
	/// True while the redraw button may be pressed; a press clears it, and the stage sets it again
	/// when a redraw is refused or (net battle) done.
	/// </summary>
	public bool _inputRedrawPossible;

	UIDrawItem[] _drawItems;
	int _drawCount;

	UILabel _leftTime_Label;
	UILabel _gold_Label;
	UILabel _price_Label;

	float _leftTime;
	bool _timesUp;

	void Awake()
	{
		_drawItems = GetComponentsInChildren<UIDrawItem>();
		foreach (Transform trans in GetComponentsInChildren<Transform>())
		{
			if (trans.gameObject.name == "LeftTime_Label")
			{
				_leftTime_Label = trans.GetComponent<UILabel>();
			}
			else if (trans.gameObject.name == "Gold_Label")
			{
				_gold_Label = trans.GetComponent<UILabel>();
			}
			else if (trans.gameObject.name == "Price_Label")
			{
				_price_Label = trans.GetComponent<UILabel>();
			}
		}

		_inputRedrawPossible = true;
		_drawCount = 0;
		_leftTime = Registry._battle_redraw_Time;
		_timesUp = false;

		SetFirstRedraw(true);
		SetLeftTime((int)_leftTime);
		ViewPlayerGold(Registry._playerInfo.GetPlayerGold());
	}

	void Update()
	{
		// The net battle's stage runs its own countdown.
		if (Registry._scene != GameScene._Scene_InGame || _timesUp)
		{
			return;
		}

		_leftTime -= Time.deltaTime;
		if (_leftTime <= 0.0f)
		{
			_leftTime = 0.0f;
			_timesUp = true;
		}
		SetLeftTime((int)_leftTime);

		if (_timesUp)
		{
			ClickOk();
		}
	}

	/// <summary>
	/// first: the redraw is paid (Registry._redraw_Stone); false for the campaign's free redraw.
	/// </summary>
	public void SetFirstRedraw(bool first)
	{
		int price = 0;
		if (first)
		{
			price = Registry._redraw_Stone;
		}
		_price_Label.text = price.ToString();
	}

	/// <summary>
	/// The next SetDrawItem fills the first item again.
	/// </summary>
	public void ClearDrawItem()
	{
		_drawCount = 0;
	}

	/// <summary>
	/// Fills the next of the five items; after the fifth it starts over at the first, so a redraw
	/// that sends five new cards without ClearDrawItem replaces the shown hand.
	/// </summary>
	public void SetDrawItem(int unique, int cardIndex)
	{
		_drawItems[_drawCount % _drawItems.Length].InitItemInfo(cardIndex, unique);
		_drawCount++;
	}

	public void SetLeftTime(int seconds)
	{
		_leftTime_Label.text = seconds.ToString();
	}

	public void ViewPlayerGold(int gold)
	{
		_gold_Label.text = gold.ToString();
	}

	/// <summary>
	/// The redraw button: asks the stage for a new hand, once until the stage allows it again.
	/// </summary>
	public void ClickRedraw()
	{
		if (!_inputRedrawPossible)
		{
			return;
		}
		_inputRedrawPossible = false;

		if (Registry._scene == GameScene._Scene_NetGame)
		{
			((StageNetBattle)NetGame._stage.GetCurComponent()).SendRedrawUseGold();
		}
		else
		{
			((StageBattle)InGame._stage.GetCurComponent()).SendRedrawUseGold();
		}
	}

	/// <summary>
	/// OK (or the time running out) keeps the shown hand. While a redraw request is still waiting
	/// for its answer, the stage is told the time is up and confirms the hand when the answer comes.
	/// </summary>
	public void ClickOk()
	{
		_inputRedrawPossible = false;

		if (Registry._scene == GameScene._Scene_NetGame)
		{
			StageNetBattle netStage = (StageNetBattle)NetGame._stage.GetCurComponent();
			if (netStage.senduseRedrawRecv)
			{
				netStage.sendTimesUp = true;
				return;
			}
			netStage.UIInputReDrawOK();
		}
		else
		{
			StageBattle stage = (StageBattle)InGame._stage.GetCurComponent();
			if (stage.senduseRedrawRecv)
			{
				stage.sendTimesUp = true;
				return;
			}
			stage.UIInputReDrawOK();
		}
	}
}
