/*
 * Holds one language's strings and textures as serializable key/value lists. Lookups scan linearly
 * and return the first entry whose key is ordinally equal. A miss yields an empty string or a null
 * texture and returns false. Unload releases every texture asset but leaves the entries in the
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizedDictionary : MonoBehaviour
{
	public bool isVerified;
	
	
	[System.Serializable]
	public class KeyValueString
	{
		public string key = string.Empty;
		public string str = string.Empty;

		public KeyValueString (string key, string str)
		{
			this.key = key;
			this.str = str;
		}
	}
	
	[System.Serializable]
	public class KeyValueTexture
	{
		public string key = string.Empty;
		public Texture2D texture;

		public KeyValueTexture (string key, Texture2D texture)
		{
			this.key = key;
			this.texture = texture;
		}
	}
	
	public List<KeyValueString> strings = new List<KeyValueString> ();
	public List<KeyValueTexture> textures = new List<KeyValueTexture> ();
	
	public void Unload ()
	{
		for (int i = 0; i < textures.Count; i ++) {
			KeyValueTexture entry = textures [i];
			if (entry.texture != null)
				Resources.UnloadAsset (entry.texture);
		}
	}
	
	public bool TryGetString (string key, out string str)
	{
		foreach (KeyValueString kvs in strings) {
			if (kvs.key.Equals (key)) {
				str = kvs.str;
				return true;
			}
		}
		str = string.Empty;
		return false;
	}
		
	public bool TryGetTexture (string key, out Texture2D texture)
	{
		foreach (KeyValueTexture kvt in textures) {
			if (kvt.key.Equals (key)) {
				texture = kvt.texture;
				return true;
			}
		}
		texture = null;
		return false;
	}
}
