// Stand-in for the game's campaign server side: the stage started, a stage's end (a first clear opens the next stage and gives its reward), the paid redraw.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>The campaign stage each account is playing, from its campaign start on.</summary>
		readonly Dictionary<Account, int> campaignStages = new Dictionary<Account, int>();

		/// <summary>Called by the campaign start (3013): remembers the stage the account plays.</summary>
		void CampaignStarted(Session s, int stage)
		{
			if (s.Account != null)
				lock (campaignStages) campaignStages[s.Account] = stage;
		}

		/// <summary>The stage the account started last, or the one it has reached.</summary>
		int PlayedStage(Account a, int reached)
		{
			int stage;
			lock (campaignStages)
				return campaignStages.TryGetValue(a, out stage) ? stage : reached;
		}

		[Packet(3015)]
		void CampaignEnd(Session s, JObject req)
		{
			if ((int)req["is_tutorial"] == 1)
			{
				TutorialEnd(s, req);
				return;
			}
			Account a = s.Account;
			int winLose = (int)req["win_lose"];
			int stage = PlayedStage(a, a.SingleStage);
			// a win on the stage reached opens the next one; its first-clear reward: the card at once,
			// the money, gems, item and card pack as mails
			if (winLose == 0 && stage == a.SingleStage)
			{
				var row = Sheet("CampaignTable").FirstOrDefault(r => r["index"] == stage.ToString());
				if (row != null)
				{
					if (int.Parse(row["result_card"]) > 0)
						NewCard(a, int.Parse(row["result_card"]));
					foreach (var gift in new[] { new[] { 100, int.Parse(row["result_money"]) }, new[] { 101, int.Parse(row["result_cash"]) },
						new[] { int.Parse(row["result_item"]), 1 }, new[] { MailCardPack, int.Parse(row["result_pack"]) } })
						if (gift[0] > 0 && gift[1] > 0)
							SendMail(a, 1, 2, gift[0], gift[1], Now());
				}
				if (Sheet("CampaignTable").Any(r => r["index"] == (stage + 1).ToString()))
					a.SingleStage = stage + 1;
			}
			Log("campaign: " + a.Uid + " stage " + stage + (winLose == 0 ? " won" : " lost") + ", single stage " + a.SingleStage);
			s.Send(3016, new { result = winLose == 0 ? 0 : 1, stage = a.SingleStage, is_tutorial = (int)req["is_tutorial"] });
		}

		[Packet(3057)]
		void UseGold(Session s, JObject req)
		{
			Account a = s.Account;
			int gold = (int)req["gold"];
			int result = 1;
			if (a.Gold - gold >= 0)
			{
				a.Gold -= gold;
				result = 0;
			}
			s.Send(3058, new { use_result = result, result_gold = a.Gold });
		}
	}
}
