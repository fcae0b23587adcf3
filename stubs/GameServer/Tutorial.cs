// Stand-in for the game's lobby server, the tutorial: a lesson battle's end moves the account's tutorial stage on after a win; the last lesson mails the tutorial reward.
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>The lessons are tutorial stages 0 and 1; at 2 the lobby no longer sends the player back.</summary>
		public const int TutorialLessons = 2;
		/// <summary>The reward of the finished tutorial (UICampaignReward.ShowTutorialReward): card pack 2, by mail.</summary>
		public const int TutorialRewardPack = 2;

		/// <summary>Called by the campaign end (3015) when it is flagged as the tutorial.</summary>
		void TutorialEnd(Session s, JObject req)
		{
			Account a = s.Account;
			int winLose = (int)req["win_lose"];
			int stage = PlayedStage(a, a.TutorialStage);
			if (winLose == 0 && stage == a.TutorialStage && a.TutorialStage < TutorialLessons)
			{
				a.TutorialStage = stage + 1;
				if (a.TutorialStage == TutorialLessons)
					SendMail(a, 1, 2, MailCardPack, TutorialRewardPack, Now());
			}
			Log("tutorial: " + a.Uid + " lesson " + stage + (winLose == 0 ? " won" : " lost") + ", tutorial stage " + a.TutorialStage);
			s.Send(3016, new { result = winLose == 0 ? 0 : 1, stage = a.TutorialStage, is_tutorial = 1 });
		}
	}
}
