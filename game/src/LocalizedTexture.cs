/// <summary>
/// Localized texture that registers with the localization manager on its first implicit conversion
/// and refetches its texture by key whenever the language updates.
/// </summary>
[System.Serializable]
public class LocalizedTexture : LocalizedObject
{
	private UnityEngine.Texture2D texture;

	public LocalizedTexture(string key):base(key)
	{
	}

	protected override void OnUpdateLanguage()
	{
		base.OnUpdateLanguage ();
		texture = LocalizationManager.GetTexture (key);
	}

	public static implicit operator UnityEngine.Texture2D(LocalizedTexture lt)
	{
		if (lt.isAssigned == false)
		{
			lt.AssignToLocalizationManager();
		}

		return lt.texture;
	}
}
