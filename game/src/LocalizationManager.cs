/*
 * Holds one loaded translation dictionary and answers string and texture lookups from it. Awake
 * loads the dictionary for the system language, and ChangeLanguage later swaps dictionaries and
 * raises onUpdateLanguage so listeners refresh their text. Instance returns a manager found in the
 * scene or creates one on a new GameObject. A second manager removes its own component in Awake.
 * OnDestroy of the active instance unloads the dictionary and clears both the event and the
 * singleton.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public delegate void OnUpdateLanguage();
	public static event OnUpdateLanguage onUpdateLanguage;
	
	private LocalizedDictionary currentDictionary;
	private static LocalizationManager instance = null;
	
	public bool forceLanguage = false;
	[SerializeField] private SystemLanguage _currentLanguage = SystemLanguage.Unknown;

	public SystemLanguage CurrentLanguage
	{
		get
		{
			return _currentLanguage;
		}
	}

	private void Awake()
	{
		// The Instance getter may find this very object through FindObjectOfType, in which case
		// Equals holds and setup continues. Destroy(this) removes only this component, not its
		// GameObject.
		if(Instance && !Equals(Instance))
		{
			Destroy(this);
			return;
		}
		
		forceLanguage = false;
		ChangeLanguage(Application.systemLanguage);
		
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		Localized.Init();
	}

	private void OnDestroy()
	{
		if(!Equals(instance))
			return;
		
		if(currentDictionary)
			currentDictionary.Unload();
		currentDictionary = null;
		
		// The event is static and outlives the component, so it is cleared here, which drops every
		// subscriber.
		onUpdateLanguage = null;
		
		instance = null;
	}

	public void ChangeLanguage(SystemLanguage language)
	{
		Object dictionaryObject = Resources.Load("Localization/" + language);
		LocalizedDictionary newDictionary = null;
		if(dictionaryObject)
			newDictionary = ((GameObject)dictionaryObject).GetComponent<LocalizedDictionary>();
		
		// Fallback in case of corrupt translation file.
		if(!newDictionary || (!newDictionary.isVerified && !forceLanguage))
		{
			if(newDictionary)
				newDictionary.Unload();
			
			// Reached when the Localization/<language> resource is missing, lacks the component,
			// or is unverified while forceLanguage is false; in each case English is loaded
			// instead.
			language = SystemLanguage.English;
			dictionaryObject = Resources.Load("Localization/" + SystemLanguage.English);
			newDictionary = ((GameObject)dictionaryObject).GetComponent<LocalizedDictionary>();
		}
		
		if(currentDictionary)
			currentDictionary.Unload();
		currentDictionary = null;
		
		_currentLanguage = SystemLanguage.Unknown;
		
		currentDictionary = newDictionary;
		_currentLanguage = language;

		// Listeners run after the new dictionary and language are set, so any GetString calls they
		// make read the new language.
		if(onUpdateLanguage != null)
		{
			onUpdateLanguage();
		}
	}

	public static string GetString(string key)
	{
		// A missing dictionary or key yields an empty string rather than null.
		if(Instance.currentDictionary == null)
		{
			Debug.Log("Dictionary is unavailable!");
			return string.Empty;
		}
		
		string str = string.Empty;
		if(Instance.currentDictionary.TryGetString(key, out str))
			return str;
		
		Debug.LogWarning("Couldn't find localized string with key <" + key + ">.");
		return string.Empty;
	}

	public static Texture2D GetTexture(string key)
	{
		if(Instance.currentDictionary == null)
		{
			return null;
		}
		
		Texture2D returnTexture = null;
		if(Instance.currentDictionary.TryGetTexture(key, out returnTexture))
			return returnTexture;
		
		Debug.LogWarning("Couldn't find localized texture with key <" + key + ">.");
		return null;
	}

	// Singleton design pattern
	public static LocalizationManager Instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed object as false, so a destroyed instance
			// is looked up or created again.
			if (instance) return instance;
			
			instance = (LocalizationManager)FindObjectOfType(typeof(LocalizationManager));
			if(!instance)
			{
				GameObject obj = new GameObject("LocalizedManager");
				instance = obj.AddComponent<LocalizationManager>();
			}
			
			return instance;
		}
	}
}
