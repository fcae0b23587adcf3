/*
 * Shows one lead-contents prompt with an image and an explanation. On OK, it sends the player to
 * the lobby screen that matches the prompt's type and then closes itself.
 */
using UnityEngine;

public class UIStronger : MonoBehaviour
{
	private enum LEADCONTENTS_TYPE
	{
		NONE = 0,
		CARD_PACK,
		DECK,
		ENCHANT,
		HERO,
		ITEM,
	}

	UISprite	sprImage;
	UILabel		explainLabel;
	private UIStronger.LEADCONTENTS_TYPE leadcontents_type;

	// Use this for initialization
	void Awake () 
	{
		foreach(Transform child in gameObject.GetComponentsInChildren<Transform>())
		{
			if("Explain_Label" == child.gameObject.name)
			{
				explainLabel = child.GetComponent<UILabel>();
				continue;
			}
			if("Spr_Image" == child.gameObject.name)
			{
				sprImage = child.GetComponent<UISprite>();
				continue;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SettingUI(LeadContentsItem item)
	{
		// item._index is cast straight to LEADCONTENTS_TYPE: 1 is card pack, 2 deck, 3 enchant, 4
		// hero and 5 item. Any other value matches no case in ClickOkBtn.
		leadcontents_type = (UIStronger.LEADCONTENTS_TYPE)item._index;
		explainLabel.text = item._text;
		sprImage.spriteName = item._image;
	}

	void ClickOkBtn()
	{
		StageLobby stageLobby = OutGame._stage.GetCurComponent() as StageLobby;

		// Deck and enchant both open the deck screen and differ only in isEnchantStart. Card pack
		// and item both open the shop and differ only in isShopItemStart. Every path, NONE
		// included, then closes this UI.
		switch(leadcontents_type)
		{
		case UIStronger.LEADCONTENTS_TYPE.CARD_PACK :
		{
			// 카드 상점
			OutGame._ui.GetLobby().ClickShop();
			stageLobby.isShopItemStart = false;
		}
			break;
		case UIStronger.LEADCONTENTS_TYPE.DECK :
		{
			// 덱 관리
			OutGame._ui.GetLobby().ClickDeck();
			stageLobby.isEnchantStart = false;
		}
			break;
		case UIStronger.LEADCONTENTS_TYPE.ENCHANT :
		{
			// 덱 관리
			OutGame._ui.GetLobby().ClickDeck();
			stageLobby.isEnchantStart = true;
		}
			break;
		case UIStronger.LEADCONTENTS_TYPE.HERO :
		{
			// 영웅
			OutGame._ui.GetLobby().ClickHero();
		}
			break;
		case UIStronger.LEADCONTENTS_TYPE.ITEM :
		{
			// 아이템 상점
			OutGame._ui.GetLobby().ClickShop();
			stageLobby.isShopItemStart = true;
		}
			break;
		}
		OutGame._ui.DisableUI("UIStronger", false, true);
	}
}
