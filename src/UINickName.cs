/*
 * Runs the nickname change popup: Start binds the error label, the input label and three
 * colliders, and OK checks the trimmed name before sending either a purchase request or a
 * mailbox-open request, chosen by the lobby's AcceptMailChjangeNickName flag. After a send all
 * three colliders are disabled, so no input is taken until ShowErrorMessage turns them back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINickName : MonoBehaviour {
	
	private UILabel errorMessageLabel;
	private UILabel nickNameLabel;
	
	private BoxCollider nickNameCollider;
	private BoxCollider okBtnCollider;
	private BoxCollider closeBtnCollider;
	
	void Start () {
		errorMessageLabel = transform.FindChild("ErrorMessage_Label").GetComponent<UILabel>();
		
		Transform nickNameTransform = transform.FindChild("NickName_Label");
		nickNameLabel = nickNameTransform.GetComponent<UILabel>();

		nickNameCollider = nickNameTransform.collider as BoxCollider;
		okBtnCollider = transform.FindChild("OKBtn").collider as BoxCollider;
		closeBtnCollider = transform.FindChild("Btn_Close").collider as BoxCollider;
	}
	
	/// <summary>
	/// Clearing the lobby flag means the next OK sends a purchase request rather than a mailbox
	/// request.
	/// </summary>
	private void OnClickExit ()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.AcceptMailChjangeNickName = false;
		OutGame._ui.DisableUI("UINickName", false, true);
	}
	
	/// <summary>
	/// A valid name has 3 to 8 characters, none of three listed character codes or a space, and
	/// matches no block-list entry when compared ignoring case; "ab" fails on length, as does any
	/// 9-character name.
	/// </summary>
	private bool CheckNickName (string text)
	{
		if (string.IsNullOrEmpty(text)) {
			return false;
		}
		
		if (text.Length < 3 || text.Length > 8) {
			return false;
		}
		
		foreach (char c in text) {
			if ((c == 0x60) || (c == 0x27) || (c == 0x22) || (c == ' ')) {
				return false;
			}
		}
		
		foreach (KeyValuePair<int, NicknameblockString> pair in Registry._nicknameString._nickname_block_info) {
			NicknameblockString nickNameString = pair.Value;
			if (string.Compare(nickNameString._name, text, true) == 0) {
				return false;
			}
		}
		
		return true;
	}
	
	private void OnClickOk ()
	{
		// The trimmed text is written back to the label, so the text checked and the text sent are
		// the same.
		nickNameLabel.text = nickNameLabel.text.Trim();
		
		if (CheckNickName(nickNameLabel.text)) {
			Debug.Log(string.Format("Change NickName : {0}", nickNameLabel.text));
			
			StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
			
			if (!stageLobby.AcceptMailChjangeNickName) {
				OutGame._net.SendItemBuyReqest(9, nickNameLabel.text);
			} else {
				OutGame._net.SendSetMailBoxOpenRequst(stageLobby.SendMailIndex, nickNameLabel.text);
			}
			
			nickNameCollider.enabled = false;
			okBtnCollider.enabled = false;
			closeBtnCollider.enabled = false;	
		} else {
			errorMessageLabel.text = Registry._popString.GetPopupString(POPUP_KEY.ER_NICKNAME_CHANGE);
		}
	}
	
	public void ShowErrorMessage ()
	{
		nickNameCollider.enabled = true;
		okBtnCollider.enabled = true;
		closeBtnCollider.enabled = true;
		errorMessageLabel.text = Registry._popString.GetPopupString(POPUP_KEY.ER_NICKNAME_CHANGE);
	}
	
	void Update () {
	}
}
