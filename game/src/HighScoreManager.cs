/*
 * Keeps two leaderboards and rebuilds, sorts and ranks them around the player's best score from
 * GameDatabase. One is a local table of inspector-set entries with the player under id "-1"; the
 * other is a network table fetched through SHFacebookManager. Load builds both so each holds a
 * player entry, SetScore writes a new score into both and posts it, and the fetch callback
 * replaces the network table. Current switches to the network table once IsUsingFacebook is set,
 * and only that table and the mode flag are saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HighScoreEntry : IComparable<HighScoreEntry>
{
	public int score;
	[HideInInspector]
	public int rank;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public string userId = string.Empty;
	public string name = string.Empty;
	
	public HighScoreEntry()
	{
	}

	public HighScoreEntry(string userId, string name, int score, int rank, bool isPlayer = false)
	{
		this.userId = userId;
		this.name = name;
		this.score = score;
		this.rank = rank;
		this.isPlayer = isPlayer;
	}
	
	/// <summary>
	/// Sorts ascending by score, with null first, so after Array.Sort the highest score is last.
	/// Equal scores have no fixed order.
	/// </summary>
	public int CompareTo(HighScoreEntry other)
	{
		if(other == null)
		{
			return 1;
		}
		
		return this.score.CompareTo(other.score);
	}
}

public class HighScoreManager : MonoBehaviour
{
	private const string Me = "Me";
	
	public HighScoreEntry[] highScoreArray = new HighScoreEntry[0];
	private HighScoreEntry[] facebookHighScoreArray = new HighScoreEntry[0];
	public int facebookLoginReward = 5000;

	public static HighScoreManager Instance { get; private set; }

	public HighScoreEntry[] Current { get { return this.IsUsingFacebook ? this.facebookHighScoreArray : this.highScoreArray; } }

	public bool IsUsingFacebook { get; private set; }

	/// <summary>
	/// In network mode this is the signed-in user's id; otherwise the player is matched by "-1".
	/// </summary>
	private string UserId { get { return this.IsUsingFacebook ? SHFacebookManager.Instance.UserId : "-1"; } }
	
	private void Awake()
	{
		// A second instance removes only this component, not its GameObject.
		if(HighScoreManager.Instance != null && !this.Equals(HighScoreManager.Instance))
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		
		HighScoreManager.Instance = this;
	}
	
	private void Start()
	{
		this.Load();

		if(this.IsUsingFacebook)
		{
			this.UpdateFacebookHighScore();
		}
		
		GUIManager.Instance.UpdateGameOverHighScorePlacement();
	}

	private void OnDestroy()
	{
		if(HighScoreManager.Instance != null && HighScoreManager.Instance.Equals(this))
		{
			HighScoreManager.Instance = null;
		}
	}

	public HighScoreEntry GetPlayerHighScore(bool isFacebook)
	{
		var highScoreArray = isFacebook ? this.facebookHighScoreArray : this.highScoreArray;
		// Linear search by id; returns null when the table has no player entry.
		var playerId = isFacebook ? this.UserId : "-1";
		
		for(var index = 0; index < highScoreArray.Length; index ++)
		{
			var highScore = highScoreArray[index];
			
			if(highScore.userId.Equals(playerId))
			{
				return highScore;
			}
		}
		
		return null;
	}

	private void ReassignRankNumbering(HighScoreEntry[] entries)
	{
		for(var index = 0; index < entries.Length; index++)
		{
			// Ranks count down from the end to match the ascending sort: scores [100, 300, 500]
			// get ranks [3, 2, 1].
			entries[index].rank = entries.Length - index;
		}
	}
	
	public void SetScore(int score)
	{
		GameDatabase.Instance.HighScore = score;
		// Both lookups must find an entry, which Load provides by adding a player row to each
		// table.
		this.GetPlayerHighScore(true).score = score;
		this.GetPlayerHighScore(false).score = score;
		
		Array.Sort(this.highScoreArray);
		Array.Sort(this.facebookHighScoreArray);
		this.ReassignRankNumbering(this.highScoreArray);
		this.ReassignRankNumbering(this.facebookHighScoreArray);
		
		if(this.IsUsingFacebook)
		{
			// On success the callback fetches the scores again, so the network table reflects the
			// posted score.
			SHFacebookManager.Instance.PostScore(score, this.CallbackPostHighScore);
		}
		
		GUIManager.Instance.UpdateGameOverHighScorePlacement();
		this.Save();
	}

	public void UpdateFacebookHighScore()
	{
		if(SHFacebookManager.Instance.IsLoggedIn)
		{
			SHFacebookManager.Instance.GetScores(this.CallbackUpdateHighScores);
		}
	}
	
	private void CallbackPostHighScore(bool success)
	{
		if(success)
		{
			SHFacebookManager.Instance.GetScores(this.CallbackUpdateHighScores);
		}
	}

	public void CallbackUpdateHighScores(bool success, HighScoreEntry[] entries)
	{
		if(!success)
		{
			return;
		}
		
		this.IsUsingFacebook = true;
		// The fetched array becomes the table itself, and ReassignRankNumbering below overwrites
		// any ranks it carries.
		this.facebookHighScoreArray = entries;
		
		// A user with no score on the network yet joins the list, with the local best.
		var playerHighScoreEntry = this.GetPlayerHighScore(true);
		if(playerHighScoreEntry == null)
		{
			playerHighScoreEntry = new HighScoreEntry(this.UserId, HighScoreManager.Me, 0, 0);
			Array.Resize(ref this.facebookHighScoreArray, this.facebookHighScoreArray.Length + 1);
			this.facebookHighScoreArray[this.facebookHighScoreArray.Length - 1] = playerHighScoreEntry;
		}
		// Keeps the higher of the network best and the local best, and copies a higher network
		// score back into GameDatabase.
		playerHighScoreEntry.score = Mathf.Max(playerHighScoreEntry.score, GameDatabase.Instance.HighScore);
		playerHighScoreEntry.isPlayer = true;
		
		if(playerHighScoreEntry.score > GameDatabase.Instance.HighScore)
		{
			GameDatabase.Instance.HighScore = playerHighScoreEntry.score;
		}
		
		Array.Sort(this.facebookHighScoreArray);
		this.ReassignRankNumbering(this.facebookHighScoreArray);
		
		GUIManager.Instance.UpdateGameOverHighScorePlacement();
		
		// The gem reward is granted only once; the FacebookReward flag blocks it on later fetches.
		if(!GameDatabase.Instance.FacebookReward)
		{
			GUIManager.Instance.ShowMessage(Localized.MESSAGE_FACEBOOK_REWARD.InsertSubStrings(new string[] { this.facebookLoginReward.ToString() }), this.facebookLoginReward, Character.CurrentActive, null);
			GameDatabase.Instance.AddGems(this.facebookLoginReward);
			GameDatabase.Instance.FacebookReward = true;
		}
		
		this.Save();
	}

	/// <summary>
	/// Clears the saved social data and falls back to the offline table; both tables are rebuilt
	/// as Load builds them, so each again holds a player entry for SetScore.
	/// </summary>
	public void Reset()
	{
		CPlayerPrefs.SetInt("HighScore_UsingFacebook", 0);
		CPlayerPrefs.SetString("HighScore_Data", string.Empty);
		// Load now reads the mode flag as off and the data as empty, so the network table is
		// rebuilt as a single player row.
		this.Load();

		this.IsUsingFacebook = false;
		Array.Sort(this.facebookHighScoreArray);
		Array.Sort(this.highScoreArray);
		GUIManager.Instance.UpdateGameOverHighScorePlacement();
	}
	
	private void Save()
	{
		CPlayerPrefs.SetInt("HighScore_UsingFacebook", this.IsUsingFacebook ? 1 : 0);

		if(!this.IsUsingFacebook)
		{
			return;
		}
		
		// Each entry is written as a dictionary with rank, id, name and score keys, in table
		// order.
		var rankingJSONArray = new Dictionary<string, object>[this.facebookHighScoreArray.Length];

		for(var index = 0; index < rankingJSONArray.Length; index++)
		{
			var entry = this.facebookHighScoreArray[index];
			var rankingDictionary = new Dictionary<string, object>();
			rankingDictionary["rank"] = entry.rank;
			rankingDictionary["id"] = entry.userId;
			rankingDictionary["name"] = entry.name;
			rankingDictionary["score"] = entry.score;
			rankingJSONArray[index] = rankingDictionary;
		}

		CPlayerPrefs.SetString("HighScore_Data", EveryplayMiniJSON.Json.Serialize(rankingJSONArray));
	}

	private void Load()
	{
		var highScore = GameDatabase.Instance.HighScore;
		this.IsUsingFacebook = CPlayerPrefs.GetInt("HighScore_UsingFacebook", 0) == 1;
		List<HighScoreEntry> highScoreEntryList = new List<HighScoreEntry>();
		var added = false;

		if(this.IsUsingFacebook)
		{
			var data = CPlayerPrefs.GetString("HighScore_Data", string.Empty);
			
			if(!data.Equals(string.Empty))
			{
				var entries = (List<object>)EveryplayMiniJSON.Json.Deserialize(data);
				
				if(entries != null)
				{
					for(var index = 0; index < entries.Count; index++)
					{
						var entry = entries[index] as Dictionary<string, object>;
						// The JSON reader returns whole numbers as long, hence the cast through
						// long before int.
						var rank = (int)((long)entry["rank"]);
						var userId = (string)entry["id"];
						var name = (string)entry["name"];
						var score = (int)((long)entry["score"]);
						var isPlayer = false;
						
						// A saved row with the player's id is treated as the player. Its score is
						// raised to the local best, and a higher saved score raises the local
						// best.
						if(userId.Equals(this.UserId))
						{
							score = Mathf.Max(score, highScore);
							added = isPlayer = true;
							
							if(score > highScore)
							{
								GameDatabase.Instance.HighScore = score;
							}
						}
						
						highScoreEntryList.Add(new HighScoreEntry(userId, name, score, rank, isPlayer));
					}
				}
			}
		}
		
		// Reached outside network mode or when no saved row matched; the player row then carries
		// the local best under UserId.
		if(!added)
		{
			highScoreEntryList.Add(new HighScoreEntry(this.UserId, HighScoreManager.Me, highScore, 0, true));
		}
		
		highScoreEntryList.Sort();
		this.facebookHighScoreArray = highScoreEntryList.ToArray();
		this.ReassignRankNumbering(this.facebookHighScoreArray);
		highScoreEntryList.Clear();
		
		highScoreEntryList.AddRange(this.highScoreArray);

		// The player row is added only when missing, so a second Load, as from Reset, adds no
		// duplicate. Example: entries of 1000 and 5000 with a best of 3000 give the player rank 2.
		if(this.GetPlayerHighScore(false) == null)
		{
			highScoreEntryList.Add(new HighScoreEntry("-1", HighScoreManager.Me, highScore, 0, true));
		}
		
		highScoreEntryList.Sort();
		this.highScoreArray = highScoreEntryList.ToArray();
		this.ReassignRankNumbering(this.highScoreArray);
	}
}
