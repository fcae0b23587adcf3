/*
 * Drives the post-battle result screens and the return to the out-game scene. Every method checks
 * Registry._scene and sends its calls to the static NetGame or InGame objects for UI, network,
 * sound and camera. Start fills the first result panel, and ClickGoBattleResult switches to the
 * detailed panel that NextResultView fills. Leaving always ends in SendOutGame. In campaign play
 * it is called directly. Otherwise ClickGoLobby sends a battle-over message, and in the InGame
 * scene Update's IsBattleOver waits for the reply before calling it.
 */
using UnityEngine;

public class StageBattleResult : MonoBehaviour
{

    // Use this for initialization
    void Start () 
	{
        // The first panel is filled from Registry._battle_end_result as soon as the component
        // starts, before any click.
        FirstViewResult();
	}
	
	// Update is called once per frame
	void Update () 
	{
        IsBattleOver();
	}

    /// <summary>
    /// Registry._scene is switched to out-game before the async load starts, so code that checks it
    /// during loading no longer takes the NetGame or InGame branches. If the scene is neither of
    /// those two, only the level load and the collection run.
    /// </summary>
    public void SendOutGame()
    {
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            NetGame._net.ShutdownInGame();
            //	청소 담당
            Registry._scene = GameScene._Scene_OutGame;
            NetGame._gsound.StopResultBGM();
            NetGame._cam.DelCamComponent();
            NetGame._ui.VisibleUI("UILoading", false);
        }
        else if (Registry._scene == GameScene._Scene_InGame)
        {
            InGame._net.ShutdownInGame();
            //	청소 담당
            Registry._scene = GameScene._Scene_OutGame;
            InGame._gsound.StopResultBGM();
            InGame._cam.DelCamComponent();
            InGame._ui.VisibleUI("UILoading", false);
        }

        // LoadLevelAsync returns without waiting for the load to finish, so the forced collection
        // runs while the new scene is still loading.
        Application.LoadLevelAsync("OutGameScene");
        System.GC.Collect();
    }

    public void ClickGoLobby()
    {
        // Campaign battles leave at once. Other battles only send the battle-over message here,
        // and leaving waits for the reply, which IsBattleOver picks up in the InGame case. Any
        // scene other than NetGame takes the InGame branch.
        if (Registry._playerInfo._isplay_Campaign == false)
        {
            if (Registry._scene == GameScene._Scene_NetGame)
            {
				print("send game over");
                NetGame._net.SendBattleOver();
            }
            else
            {
				print("send game over");
                InGame._net.SendBattleOver();
            }
        }
        else if (Registry._playerInfo._isplay_Campaign == true)
        {
            SendOutGame();
        }
    }

    /// <summary>
    /// Fills the UIBattleResult panel with the end result, then with the selected hero's level and
    /// experience.
    /// </summary>
    public void NextResultView()
    {
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            NetGame._ui.GetBattleResult().GetComponent<UIBattleResult>().SetBattleResultText(Registry._battle_end_result);
            NetGame._ui.GetBattleResult().GetComponent<UIBattleResult>().BattleResultSetting(Registry._battle_end_result);

            //	영웅 레벨과 경험치 세팅하기. AvatarInfo
            int heroindex = Registry._playerInfo._select_avatar;
            // _select_avatar is used directly as an index into _avatar_level, so it must point at
            // an existing entry.
            HeroData herodata = Registry._playerInfo._avatar_level[heroindex];

            NetGame._ui.GetBattleResult().GetComponent<UIBattleResult>().SetRewardAndHeroInfo(heroindex, herodata.hero_level, herodata.hero_exp);
        }
        else
        {
            InGame._ui.GetBattleResult().GetComponent<UIBattleResult>().SetBattleResultText(Registry._battle_end_result);
            InGame._ui.GetBattleResult().GetComponent<UIBattleResult>().BattleResultSetting(Registry._battle_end_result);

            //	영웅 레벨과 경험치 세팅하기. AvatarInfo
            int heroindex = Registry._playerInfo._select_avatar;
            HeroData herodata = Registry._playerInfo._avatar_level[heroindex];

            InGame._ui.GetBattleResult().GetComponent<UIBattleResult>().SetRewardAndHeroInfo(heroindex, herodata.hero_level, herodata.hero_exp);
        }
    }

    public void FirstViewResult()
    {
        if( Registry._scene == GameScene._Scene_NetGame )
        {
            NetGame._ui.VisibleUI("UIBt_Result",false);
            NetGame._ui.GetBTResultEX().GetComponent<UIBattleResult_Ex>().BattleResultSettingEX(Registry._battle_end_result);
        }
        else
        {
            InGame._ui.VisibleUI("UIBt_Result",false);
            InGame._ui.GetBTResultEX().GetComponent<UIBattleResult_Ex>().BattleResultSettingEX(Registry._battle_end_result);
        }
    }

    public void ClickGoBattleResult()
    {
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            // Hides the first result panel and shows UIBattle before NextResultView fills it, so
            // this must run after FirstViewResult.
            NetGame._ui.DisableUI("UIBt_Result", false, true);
            NetGame._ui.VisibleUI("UIBattle",false);
        }
        else
        {
            InGame._ui.DisableUI("UIBt_Result", false, true);
            InGame._ui.VisibleUI("UIBattle",false);
        }

        NextResultView();
    }

    // 캠페인 재도전 Click OK
    public void PopupSubmit(PopupKind kind)
    {
        // For every popup kind this only closes UIPopup; the kind is not read.
        if (Registry._scene == GameScene._Scene_NetGame)
            NetGame._ui.DisableUI("UIPopup", false, true);
        else
            InGame._ui.DisableUI("UIPopup", false, true);
    }

    // 캠페인 재도전 Click Cancel
    public void PopupCancel()
    {
        if (Registry._scene == GameScene._Scene_NetGame)
            NetGame._ui.DisableUI("UIPopup", false, true);
        else
            InGame._ui.DisableUI("UIPopup", false, true);
    }

	public void IsBattleOver()
	{
		if(Registry._scene == GameScene._Scene_NetGame)
		{
			
		}
		else
		{
			// The null check comes first because the receive queue is dereferenced twice. A result
			// other than 0 leaves the complete flag set, so the same reply is checked again on
			// every frame.
			if (InGame._recvq != null
			    && InGame._recvq.GetBattleOverComplete() == true
			    && InGame._recvq.GetBattleOverResult() == 0)
			{
				// The flag is cleared before leaving, so a later frame cannot call SendOutGame a
				// second time for the same reply.
				InGame._recvq.SetBattleOverComplete (false);
				SendOutGame ();
			}
		}
	}

    /// <summary>
    /// Leaves without checking the receive queue.
    /// </summary>
    public void RecvBattleOver()
    {
        SendOutGame();
    }

}
