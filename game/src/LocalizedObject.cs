/// <summary>
/// Base of the localized handles: a key whose value follows LocalizationManager's language. It
/// joins the manager the first time it is used.
/// </summary>
[System.Serializable]
public class LocalizedObject
{
	public string key;
	protected bool isAssigned;

	public LocalizedObject(string key)
	{
		this.key = key;
	}

	/// <summary>
	/// Listens for language changes and takes the current language's value at once.
	/// </summary>
	protected void AssignToLocalizationManager()
	{
		isAssigned = true;
		LocalizationManager.onUpdateLanguage += OnUpdateLanguage;
		OnUpdateLanguage();
	}

	protected virtual void OnUpdateLanguage()
	{
	}
}
