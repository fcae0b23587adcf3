using UnityEngine;

/// <summary>
/// One row of the mail box: sender, text and date of a mail, and the accept button (ClickAccept).
/// </summary>
public class MailBoxItem : MonoBehaviour {

	UserMail _mail;
	GameObject _label_Sender;
	GameObject _label_Text;
	GameObject _label_Date;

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
			else if (pane.gameObject.name == "Date_Label")
			{
				_label_Date = pane.gameObject;
			}
		}
	}

	public void MailItemSetting(UserMail mail)
	{
		_mail = mail;
		if (_label_Sender == null)
			SettingObject();

		_label_Sender.GetComponent<UILabel>().text = Registry._mailTable.GetMail2Ex(mail.sender_id);
		_label_Text.GetComponent<UILabel>().text = Registry._mailTable.GetMail1Ex(mail.text_id);
		_label_Date.GetComponent<UILabel>().text = UIRank.ConvertFromUnixTimestamp(mail.send_time).ToLocalTime().ToString("yyyy-MM-dd");
	}

	public void ClickAccept()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.InfoMailAccept(_mail.mail_index, _mail.item_index);
	}
}
