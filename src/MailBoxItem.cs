/*
 * Fills one mail row's labels and gift icon from a UserMail: sender and body text come from the
 * mail table, and the gift wording and icon are chosen by item code. ClickAccept sends the mail's
 * index and item code back to the lobby stage. MailItemSetting must run before ClickAccept, since
 * it is the only place _mail is set. The named child objects are found on the first
 * MailItemSetting call and kept for later calls.
 */
using UnityEngine;

/// <summary>
/// One row of the mail box: sender (mail2 sheet), text (mail1 sheet), gift and date of a mail, and
/// the accept button (ClickAccept), which hands the mail to StageLobby.InfoMailAccept.
/// </summary>
public class MailBoxItem : MonoBehaviour {

	/// <summary>
	/// Kept so ClickAccept can send this mail's index and item; it is null until MailItemSetting
	/// runs.
	/// </summary>
	UserMail _mail;
	GameObject _label_Sender;
	GameObject _label_Text;
	GameObject _label_Gift;
	GameObject _spr_Gift;
	GameObject _label_Date;

	/// <summary>
	/// Walks all active descendant Transforms, this one included, and keeps those with the five
	/// exact names, the last match winning. A missing or inactive child leaves its field null, and
	/// the first use in MailItemSetting then throws.
	/// </summary>
	void SettingObject()
	{
		Transform[] panes = this.GetComponentsInChildren<Transform>();
		foreach (Transform pane in panes)
		{
			if (pane.gameObject.name == "Sender_Label")
			{
				_label_Sender = pane.gameObject;
			}
			else if (pane.gameObject.name == "Text_Label")
			{
				_label_Text = pane.gameObject;
			}
			else if (pane.gameObject.name == "Gift_Label")
			{
				_label_Gift = pane.gameObject;
			}
			else if (pane.gameObject.name == "Gift_Icon")
			{
				_spr_Gift = pane.gameObject;
			}
			else if (pane.gameObject.name == "Date_Label")
			{
				_label_Date = pane.gameObject;
			}
		}
	}

	public void MailItemSetting(UserMail mail)
	{
		_mail = mail;
		// Only _label_Sender is tested, so the lookup runs once per row object and is skipped when
		// the row is filled again with another mail.
		if (_label_Sender == null)
			SettingObject();

		_label_Sender.GetComponent<UILabel>().text = string.Format("{0} : {1}", Registry._uitext._uitext_info[(int)UITextIndex.FROM]._text, Registry._mailTable.GetMail2Ex(mail.sender_id));
		_label_Text.GetComponent<UILabel>().text = Registry._mailTable.GetMail1Ex(mail.text_id);
		_label_Gift.GetComponent<UILabel>().text = string.Format("{0} : {1}", Registry._uitext._uitext_info[(int)UITextIndex.GIFT]._text, GiftText(mail.item_index, mail.item_value));
		_spr_Gift.GetComponent<UISprite>().spriteName = GiftIcon(mail.item_index, mail.item_value);
		_label_Date.GetComponent<UILabel>().text = string.Format("{0} : {1}", Registry._uitext._uitext_info[(int)UITextIndex.DATE]._text, UIRank.ConvertFromUnixTimestamp(mail.send_time).ToLocalTime().ToString("yyyy-MM-dd"));
	}

	/// <summary>
	/// 100 gold, 101 cash, 10/11/12 stamina +10/+5/+1, 13 a card pack (value: its index), else an item pack.
	/// </summary>
	string GiftText(int item, int value)
	{
		if (item == 100)
			return string.Format(Registry._uitext._uitext_info[21]._text, value);
		if (item == 101)
			return string.Format(Registry._uitext._uitext_info[22]._text, value);
		if (item == 10 || item == 11 || item == 12)
			return string.Format(Registry._uitext._uitext_info[72]._text, item == 10 ? 10 : item == 11 ? 5 : 1);
		// For a card pack, the value picks the pack's name and icon; for every other item code the
		// value is unused.
		if (item == 13)
			return Registry._uitext._uitext_info[(int)UITextIndex.CARD_PACK]._text + " " + Registry._cardpack.GetName(value);
		return Registry._cardpack.GetItemName(item);
	}

	string GiftIcon(int item, int value)
	{
		if (item == 100)
			return "icon_gold";
		if (item == 101)
			return "icon_gem";
		if (item == 10 || item == 11 || item == 12)
			return "icon_stamina";
		if (item == 13)
			return Registry._cardpack.GetIcon(value);
		return Registry._cardpack.GetItemSmallIcon(item);
	}

	public void ClickAccept()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.InfoMailAccept(_mail.mail_index, _mail.item_index);
	}
}
