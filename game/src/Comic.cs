/*
 * Serializable comic entry whose unlocked and unread flags mirror the game database record for its
 * id. Initialize copies the flags in, while Unlock and Read write both copies and then ask the
 * comic manager to recompute its unread flag.
 */
using System;
using UnityEngine;

[Serializable ()]
public class Comic
{
	public string name;
	public LocalizedString localizedName;
	public string id;

	public bool unlocked;
	bool unread;

	public Texture2D comicTexture;

	//PUBLIC PROPERTIES
	public bool Unread {
		get { return unread; }
	}
	
	//PUBLIC METHODS
	public void Initialize ()
	{
		unlocked = GameDatabase.Instance.Comics[id].Unlocked;
		unread = GameDatabase.Instance.Comics[id].Unread;
	}
	
	public void Unlock ()
	{
		GameDatabase.Instance.Comics[id].Unlocked = true;
		GameDatabase.Instance.Comics[id].Unread = true;
		
		unlocked = true;
		unread = true;
		
		ComicManager.Instance.UpdateUnreadFlag();
	}

	public void Read ()
	{
		unread = false;
		GameDatabase.Instance.Comics[id].Unread = false;
		
		ComicManager.Instance.UpdateUnreadFlag();
	}
}
