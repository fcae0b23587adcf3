using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void PrefabsParse()
	{
		Engine.Reset();
		foreach (string n in new[] { "UIShop", "UIShopItem_Card", "UIShopItem_Item", "UIShop_Item_Pop", "UIShop_Card_Result", "Shop_Result_Item", "UICash_Stone", "UIAvatar", "HeroItem", "UIHeroView", "UINickName", "UIActivity" })
			Assert.NotNull(Resources.Load("UI/2/Prefabs/" + n));
		Assert.NotNull(Resources.Load("HeroData/hero07/hero07"));
		Assert.Empty(Engine.Exceptions);
	}
}
