using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void SavedArmyAndSummonerSurviveTheirJsonRoundTrip()
	{
		PedineInfoWrapper army = new PedineInfoWrapper();
		army.storedArmyList.Add(new StoredArmyInfo { id = 12, num = 3, lv = 1, nw = true });
		army.storedArmyList.Add(new StoredArmyInfo { id = 40, num = 1 });

		PedineInfoWrapper loaded = new PedineInfoWrapper().FromJSON(army.ToJSON());

		Assert.Equal(new[] { 12, 40 }, loaded.storedArmyList.ConvertAll(a => a.id));
		Assert.Equal(3, loaded.storedArmyList[0].num);
		Assert.True(loaded.storedArmyList[0].nw);
		Assert.Equal(-1, loaded.storedArmyList[1].dp);

		StoredSummonerInfo summoner = new StoredSummonerInfo { id = 2, xp = 150, nome = "Mars" };
		StoredSummonerInfo target = new StoredSummonerInfo();
		Assert.Same(target, target.FromJSON(summoner.ToJSON()));
		Assert.Equal((2, 150, "Mars"), (target.id, target.xp, target.nome));
	}

	[Fact]
	public void ColorUtilityWakesAsTheInstanceAndMapsElementsAndHex()
	{
		GameObject go = new GameObject("GameUtility");
		ColorUtility colors = go.AddComponent<ColorUtility>();
		colors.fuoco = new ElementGradient { mid = Color.red };
		colors.luce = new ElementGradient { mid = Color.yellow };

		Assert.Same(colors, ColorUtility.instance);
		Assert.Equal(Color.red, colors.GetElementColor(Element.FUOCO));
		Assert.Equal(Color.yellow, colors.GetElementColor(Element.NONE));
		Assert.Equal(colors.lifeColor, colors.GetAttributeColor(PedinaAttribute.CURRENT_HP));
		Assert.Equal("FF8000", colors.ColorToHex(new Color32(255, 128, 0, 255)));
		Assert.Equal((Color)new Color32(255, 128, 0, 255), colors.HexToColor("FF8000"));
	}
}
