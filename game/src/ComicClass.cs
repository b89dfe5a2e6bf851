using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one ComicWrapper per comic id, created on first lookup. Each wrapper reads and writes its
/// Unlocked and Unread flags as one integer, stored with CPlayerPrefs under "Comic" plus the id.
/// </summary>
public class ComicClass  {
	
	public ComicWrapper this[string id] {
		get {
			if (!unlockedComicsDict.ContainsKey(id)) {
				unlockedComicsDict.Add(id, new ComicWrapper(id));
			}
			return unlockedComicsDict[id];
		}
	}
	
	private Dictionary<string, ComicWrapper> unlockedComicsDict = new Dictionary<string, ComicWrapper>();
	
	public class ComicWrapper
	{
		public string id;
		private ComicFlags? flags;
		
		public ComicWrapper(string id)
		{
			this.id = id;
			// A missing key yields 0, so a new comic starts with no flags set.
			flags = (ComicFlags)CPlayerPrefs.GetInt("Comic" + id, 0);
		}
		
		public bool Unlocked
		{
			get {
				return ((flags & ComicFlags.Unlocked) == ComicFlags.Unlocked);
			}
			
			set {
				if (value) flags |= ComicFlags.Unlocked;
				else flags &= ~ComicFlags.Unlocked;
				// Each set writes the whole flag set immediately, so changing one flag keeps the
				// other as it was.
				CPlayerPrefs.SetInt("Comic" + id, (int)flags);
			}
			
		}
		
		public bool Unread
		{
			get {
				return ((flags & ComicFlags.Unread) == ComicFlags.Unread);
			}
			
			set {
				if (value) flags |= ComicFlags.Unread;
				else flags &= ~ComicFlags.Unread;
				CPlayerPrefs.SetInt("Comic" + id, (int)flags);
			}
			
		}

	}
	
		
}
