// Stand-in for the game's web server: the pay server's uc_userid check, its orders (buy_init) and their payment (ucpay), and the lobby's event page.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		int payments;
		/// <summary>The orders buy_init issued: paid once UC's pay server has notified ucpay of them.</summary>
		readonly Dictionary<string, bool> orders = new Dictionary<string, bool>();

		/// <summary>The answer NmHTTP passes on: it starts {"s":0, (s 0 = done).</summary>
		static string Done(object result)
		{
			return new JObject { ["s"] = 0, ["status"] = new JObject { ["code"] = 0, ["key"] = "ok", ["message"] = "" }, ["result"] = JObject.FromObject(result) }.ToString(Newtonsoft.Json.Formatting.None);
		}

		/// <summary>The UC session check: the UC user id of a session id (ucLoginIap), the same for every
		/// session of a user (the part of the id before its dot).</summary>
		[Http("/payserver/uc_userid")]
		string UcUserId(Dictionary<string, string> form)
		{
			string sid;
			if (!form.TryGetValue("sid", out sid) || sid.Length == 0)
				return "{\"s\":1,\"status\":{\"code\":1,\"key\":\"sid\",\"message\":\"no session\"}}";
			uint hash = 2166136261;
			foreach (char c in sid.Split('.')[0])
				hash = (hash ^ c) * 16777619;
			long ucid = 100000000 + hash % 900000000;
			Log("web: sid " + sid + " is ucid " + ucid);
			return Done(new { ucid });
		}

		/// <summary>A gem order (XiaomiAckIap): the payment id, order id and the price from CashTables.</summary>
		[Http("/payserver/buy_init")]
		string BuyInit(Dictionary<string, string> form)
		{
			int item = int.Parse(form["ItemID"]);
			int price = int.Parse(Sheet("CashTables").First(r => r["index"] == item.ToString())["price_won"]);
			payments++;
			orders["order" + payments] = false;
			return Done(new { PaymentID = payments, OrderID = "order" + payments, ItemID = item, PayCash = price });
		}

		/// <summary>UC's pay server tells of a paid order (the pay's notifyUrl); customInfo carries "OrderID:..." of buy_init.</summary>
		[Http("/payserver/ucpay")]
		string UcPay(Dictionary<string, string> form)
		{
			string order = form["customInfo"].Split('|').Select(p => p.Split(':')).Where(p => p[0] == "OrderID").Select(p => p[1]).FirstOrDefault();
			if (order == null || !orders.ContainsKey(order))
				return "FAILURE";
			orders[order] = true;
			Log("web: order " + order + " paid (UC order " + form["orderId"] + ")");
			return "SUCCESS";
		}

		/// <summary>Where the lobby's event web view goes (EventUrl).</summary>
		[Http("/event/nightwatche.json")]
		string EventInfo(Dictionary<string, string> form)
		{
			return Done(new { Url = "http://" + Host + ":" + WebPort + "/event/page.html" });
		}

		[Http("/event/page.html")]
		string EventPage(Dictionary<string, string> form)
		{
			return "<html><body><h1>活动</h1><p>欢迎来到游戏!</p><a href=\"nmjs://close\">关闭</a></body></html>";
		}
	}
}
