/*
 * Builds a scoring table of outfits from partly specified templates in which any field may be a
 * wildcard. Awake hands five templates to AddCombination, which recursively replaces each wildcard
 * with every concrete value until every field is set, then stores the outfit with its points. The
 * results are kept both in a dictionary and in a list that keeps insertion order. OutfitHash turns
 * one outfit into a fixed-order string key.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothingCombinations: MonoBehaviour
{
	/// <summary>
	/// Created on first read of ManAtlas and then shared by every instance, because the field is
	/// static.
	/// </summary>
	protected static MultiSprite manAtlas;
	
	public Dictionary<ClothingInfo, int> combinations = new Dictionary<ClothingInfo, int>();
	/// <summary>
	/// Holds the same keys as combinations, in the order AddCombination produced them.
	/// </summary>
	public List<ClothingInfo> combinationKeys = new List<ClothingInfo>();
	/// <summary>
	/// Five entries, one for each color enum value below Count, in the same order, so a color's int
	/// value can index this array.
	/// </summary>
	public static Color[] OutfitColors = new Color[]{
		Color.white, new Color32(193,0,189,255), new Color32(0,175,0,255), new Color32(255, 0, 0, 255), new Color32(255,200,0,255)
	};
	
	/// <summary>
	/// Values below Count are the ones wildcard expansion can produce. Any marks a wildcard, and
	/// Base is another name for White.
	/// </summary>
	public enum ShirtColor
	{
		White,
		Purple,
		Green,
		Red,
		Yellow,
		Count,
		Any = -1,
		Base = White,
	}
	
	public enum PantsColor
	{
		White,
		Purple,
		Green,
		Red,
		Yellow,
		Count,
		Any = -1,
		Base = White,
	}

	public enum SocksColor
	{
		White,
		Purple,
		Green,
		Red,
		Yellow,
		Count,
		Any = -1,
		Base = White,
	}

	/// <summary>
	/// Special sits after Count, so expansion never produces it and only a template that names it
	/// directly can use it. Any here is 99 rather than -1.
	/// </summary>
	public enum ShirtStyle
	{
		Naked,
		Long,
		Short,
		Count,
		Special,
		Any = 99,
		Base = Naked,
	}
	
	public enum PantsStyle
	{
		Naked,
		Long,
		Short,
		Count,
		Special,
		Any = -1,
		Base = Naked,
	}

	public enum SocksStyle
	{
		Naked,
		Socks,
		Count,
		Special,
		Any = -1,
		Base = Naked,
	}
	
	/// <summary>
	/// Pattern loops start at 0, so Base is among the produced values, while Father sits past
	/// Count.
	/// </summary>
	public enum ShirtPattern
	{
		Base,
		VStrip,
		Smiley,
		Skull,
		Count,
		Father,
		Any = -1,
	}
	
	public enum PantsPattern
	{
		Base,
		VStrip,
		Count,
		Father,
		Any = -1,
	}
	
	public enum SocksPattern
	{
		Base,
		Count,
		Father,
		Any = -1,
	}
	
	public static MultiSprite ManAtlas
	{
		get
		{
			if (manAtlas == null)
			{
				manAtlas = new MultiSprite("Man_Atlas");
			}
			return manAtlas;
		}
	}
	
	private void Awake()
	{
		ClothingInfo clothingInfo = new ClothingInfo();
		
		// All fields are set again before each AddCombination call, so each template is complete
		// no matter what the previous call left in the object.
		clothingInfo.ShirtColor = ShirtColor.Green;
		clothingInfo.PantsColor = PantsColor.Green;
		clothingInfo.SocksColor = SocksColor.Green;
		
		clothingInfo.ShirtStyle = ShirtStyle.Any;
		clothingInfo.ShirtPattern = ShirtPattern.Any;
		clothingInfo.PantsStyle = PantsStyle.Any;
		clothingInfo.PantsPattern = PantsPattern.Any;
		clothingInfo.SocksStyle = SocksStyle.Any;
		clothingInfo.SocksPattern = SocksPattern.Any;
		
		// With these colors fixed, the wildcards expand to 2 shirt styles × 4 shirt patterns × 2
		// pants styles × 2 pants patterns × 1 sock style × 1 sock pattern, which is 32 outfits
		// worth 1 point each.
		AddCombination(clothingInfo, 1);
		
		clothingInfo.ShirtColor = ShirtColor.Yellow;
		clothingInfo.PantsColor = PantsColor.Yellow;
		clothingInfo.SocksColor = SocksColor.Yellow;
		
		clothingInfo.ShirtStyle = ShirtStyle.Any;
		clothingInfo.ShirtPattern = ShirtPattern.Any;
		clothingInfo.PantsStyle = PantsStyle.Any;
		clothingInfo.PantsPattern = PantsPattern.Any;
		clothingInfo.SocksStyle = SocksStyle.Any;
		clothingInfo.SocksPattern = SocksPattern.Any;
		
		AddCombination(clothingInfo, 1);
		
		clothingInfo.ShirtColor = ShirtColor.Red;
		clothingInfo.PantsColor = PantsColor.Red;
		clothingInfo.SocksColor = SocksColor.Red;
		
		clothingInfo.ShirtStyle = ShirtStyle.Any;
		clothingInfo.ShirtPattern = ShirtPattern.Any;
		clothingInfo.PantsStyle = PantsStyle.Any;
		clothingInfo.PantsPattern = PantsPattern.Any;
		clothingInfo.SocksStyle = SocksStyle.Any;
		clothingInfo.SocksPattern = SocksPattern.Any;
		
		AddCombination(clothingInfo, 1);
		
		clothingInfo.ShirtColor = ShirtColor.Purple;
		clothingInfo.PantsColor = PantsColor.Purple;
		clothingInfo.SocksColor = SocksColor.Purple;
		
		clothingInfo.ShirtStyle = ShirtStyle.Any;
		clothingInfo.ShirtPattern = ShirtPattern.Any;
		clothingInfo.PantsStyle = PantsStyle.Any;
		clothingInfo.PantsPattern = PantsPattern.Any;
		clothingInfo.SocksStyle = SocksStyle.Any;
		clothingInfo.SocksPattern = SocksPattern.Any;
		
		AddCombination(clothingInfo, 1);
		
		clothingInfo.ShirtColor = ShirtColor.White;
		clothingInfo.PantsColor = PantsColor.White;
		clothingInfo.SocksColor = SocksColor.White;
		
		// No field is a wildcard here, so this one outfit is stored directly with 2 points, giving
		// 4 × 32 + 1 = 129 entries in all.
		clothingInfo.ShirtStyle = ShirtStyle.Special;
		clothingInfo.ShirtPattern = ShirtPattern.Father;
		clothingInfo.PantsStyle = PantsStyle.Special;
		clothingInfo.PantsPattern = PantsPattern.Father;
		clothingInfo.SocksStyle = SocksStyle.Special;
		clothingInfo.SocksPattern = SocksPattern.Father;
		
		AddCombination(clothingInfo, 2);
	}
	
	/// <summary>
	/// Resolves the first wildcard in the fixed order shirt, pants, socks, and color, style,
	/// pattern within each. It recurses once per value and returns, so only a template with no
	/// wildcards left reaches the end.
	/// </summary>
	public void AddCombination(ClothingInfo clothingInfo, int points)
	{
		if  (clothingInfo.ShirtColor == ShirtColor.Any)
		{
			// Starts at 1, so White is never produced for a color wildcard.
			for (int i = 1; i < (int)ShirtColor.Count; i++)
			{
				clothingInfo.ShirtColor = (ShirtColor)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.ShirtStyle == ShirtStyle.Any)
		{
			// Starts at 1, so Naked is skipped and only Long and Short are produced.
			for (int i = 1; i < (int)ShirtStyle.Count; i++)
			{
				clothingInfo.ShirtStyle = (ShirtStyle)i;
				
				// Each recursive call gets a new ClothingInfo built from the current state, so
				// later loop passes, which change clothingInfo, do not share that object.
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.ShirtPattern == ShirtPattern.Any)
		{
			for (int i = 0; i < (int)ShirtPattern.Count; i++)
			{
				clothingInfo.ShirtPattern = (ShirtPattern)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.PantsColor == PantsColor.Any)
		{
			for (int i = 1; i < (int)PantsColor.Count; i++)
			{
				clothingInfo.PantsColor = (PantsColor)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.PantsStyle == PantsStyle.Any)
		{
			for (int i = 1; i < (int)PantsStyle.Count; i++)
			{
				clothingInfo.PantsStyle = (PantsStyle)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.PantsPattern == PantsPattern.Any)
		{
			for (int i = 0; i < (int)PantsPattern.Count; i++)
			{
				clothingInfo.PantsPattern = (PantsPattern)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.SocksColor == SocksColor.Any)
		{
			for (int i = 1; i < (int)SocksColor.Count; i++)
			{
				clothingInfo.SocksColor = (SocksColor)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.SocksStyle == SocksStyle.Any)
		{
			for (int i = 1; i < (int)SocksStyle.Count; i++)
			{
				clothingInfo.SocksStyle = (SocksStyle)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		else if  (clothingInfo.SocksPattern == SocksPattern.Any)
		{
			for (int i = 0; i < (int)SocksPattern.Count; i++)
			{
				clothingInfo.SocksPattern = (SocksPattern)i;
				
				AddCombination(new ClothingInfo(clothingInfo), points);
			}
			
			return;
		}
		
		// Dictionary.Add throws if an equal key is already present, so two templates that expand
		// to the same outfit stop the build partway.
		combinationKeys.Add(clothingInfo);
		
		combinations.Add(clothingInfo, points);
	}
	
	/// <summary>
	/// Joins the nine int values with '|' in shirt, pants, socks order. For example, an all-Green
	/// outfit with Long shirt and pants, Socks, and every pattern Base gives "2|1|0|2|1|0|2|1|0". A
	/// ShirtStyle wildcard would appear as 99.
	/// </summary>
	public static string OutfitHash(ClothingInfo clothingInfo)
	{
		return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}",
		                     (int)clothingInfo.ShirtColor,
		                     (int)clothingInfo.ShirtStyle,
		                     (int)clothingInfo.ShirtPattern,
		                     (int)clothingInfo.PantsColor,
		                     (int)clothingInfo.PantsStyle,
		                     (int)clothingInfo.PantsPattern,
		                     (int)clothingInfo.SocksColor,
		                     (int)clothingInfo.SocksStyle,
		                     (int)clothingInfo.SocksPattern
		);
	}
}
