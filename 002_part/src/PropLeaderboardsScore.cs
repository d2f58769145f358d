/*
 * Holds one leaderboard entry built from one of several sources: a Hashtable of named fields, a
 * GPGScore or a GoogleLeaderboardScore.
 */
using System;
using System.Collections;
using UnityEngine;

public class PropLeaderboardsScore
{
	public string Category;
	public long Value;
	public string PlayerId;
	public int Rank;
	public string Alias;
	
	public PropLeaderboardsScore(Hashtable ht)
	{
		// Each key is optional: a missing key leaves its field at the default (null or 0), except
		// Alias, which falls back to "Anonymous".
		if(ht.Contains("Category")) 
		{
			this.Category = ht["Category"] as string;
		}
		
		if(ht.Contains("Value"))
		{
			// Parsing the ToString form accepts both boxed numbers and numeric strings; anything
			// else makes long.Parse throw FormatException.
			this.Value = long.Parse(ht["Value"].ToString());
		}
		
		if(ht.Contains("PlayerId"))
		{
			this.PlayerId = ht["PlayerId"] as string;
		}
		
		if(ht.Contains("Rank"))
		{
			this.Rank = int.Parse(ht["Rank"].ToString());
		}

		if(ht.Contains("Alias")) 
		{
			// as yields null for a non-string value, so an Alias that is present but not a string
			// ends up null, not Anonymous.
			this.Alias = ht["Alias"] as string;
		}
		else
		{
			this.Alias = "Anonymous";
	    }
	}
	
	public PropLeaderboardsScore(GPGScore gpgScore)   
    {
		Category = string.Empty;
		// The value passes through float and Mathf.RoundToInt, so it keeps only int range and
		// float precision; for example, 16,777,217 becomes 16,777,216.
		Value = Mathf.RoundToInt((float)gpgScore.value);
		PlayerId = gpgScore.playerId;
		Rank = Mathf.RoundToInt((float)gpgScore.rank);
		Alias = gpgScore.displayName;
    }

	public PropLeaderboardsScore(GoogleLeaderboardScore gpgScore)   
	{
		Category = string.Empty;
		Value = Mathf.RoundToInt((float)gpgScore.GetRawScore());
		PlayerId = gpgScore.GetScoreHolder().GetPlayerId();
		Rank = Mathf.RoundToInt((float)gpgScore.GetRank());
		Alias = gpgScore.GetScoreHolderDisplayName();
	}
	
	public PropLeaderboardsScore(UnityEngine.Object obj)   
    {
    }
	
	public override string ToString()
	{
		// PlayerId is left out of this text.
		return string.Format("<Score> category: {0}, value: {1}, rank: {2}, alias: {3}" ,Category, Value, Rank, Alias);	
	}
}
