/*
 * Tests the stand-alone helpers. Utility.Instance.GetCard turns a two-character card code into a
 * sprite taken from CardManager's four suit lists. The string and number extension methods format
 * values under a fixed culture. These tests share scene state with the other classes, which is why
 * they belong to the Scene collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class HelperTests
{
	[Fact]
	public void GetCardPicksTheSuitListAndRankIndex()
	{
		// Clears engine state left by earlier tests before a new card manager is built.
		Engine.Reset();
		CardManager cards = new GameObject("CardManager").AddComponent<CardManager>();
		foreach (string suit in new[] { "S", "D", "C", "H" })
		{
			List<Sprite> list = new List<Sprite>();
			// Each list holds the ranks from 2 up to A, so a rank's position is its sprite index;
			// for example "9H" takes index 7 of the hearts list.
			foreach (char rank in "23456789TJQKA") list.Add(new Sprite { name = rank + suit });
			// The suit lists are written by reflection through their field names, so renaming
			// those fields breaks this setup.
			typeof(CardManager).GetField(suit == "S" ? "spadesCardsList" : suit == "D" ? "diamondsCardsList" : suit == "C" ? "clubsCardsList" : "heartsCardsList").SetValue(cards, list);
		}

		Assert.Equal("AS", Utility.Instance.GetCard("AS").name);
		Assert.Equal("9H", Utility.Instance.GetCard("9H").name);
		// A lower-case suit letter is accepted, but a lower-case rank such as "aS" throws, so only
		// the suit letter is matched without regard to case.
		Assert.Equal("2D", Utility.Instance.GetCard("2d").name);
		Assert.Equal("TC", Utility.Instance.GetCard("TC").name);
		Assert.Equal("KS", Utility.Instance.GetCard("KS").name);
		Assert.Throws<FormatException>(() => Utility.Instance.GetCard("XS"));
		Assert.Throws<FormatException>(() => Utility.Instance.GetCard("aS"));
	}

	[Fact]
	public void StringAndNumberFormats()
	{
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
		Assert.Equal("Big Blind ", "big blind".ToPascalCase());
		// The value 1234567.6 comes out as 1,234,568, so the double overload rounds rather than
		// cuts off the fraction.
		Assert.Equal("1,234,568", 1234567.6.ConvertToCommaSeparatedValue());
		Assert.Equal("1,000", 1000L.ConvertToCommaSeparatedValue());
		Assert.Equal("1 2 3", "123".ConvertToSpaceValue());
		Assert.Equal(PlayerAction.sideshow, "SideShow".ToEnum<PlayerAction>());
		Assert.Throws<ArgumentException>(() => "fold".ToEnum<PlayerAction>());
	}
}
