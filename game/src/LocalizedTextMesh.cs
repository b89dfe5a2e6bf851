/*
 * Shows a localized string in a TextMesh and fills its '%' placeholders with parameters. It keeps
 * the unfilled string so that a language change can refill it with the same values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LocalizedTextMesh : LocalizedObject
{
	public TextMesh textMesh;
	
	private string originalString = string.Empty;
	private string[] parameters = new string[0];
	
	public LocalizedTextMesh(string key, TextMesh textMesh)
	:base(key)
	{
		this.textMesh = textMesh;
	}

	public void InsertSubStrings(params string[] strings)
	{
		if(strings == null)
			strings = new string[0];
		
		if(!isAssigned)
			AssignToLocalizationManager();
		
		parameters = strings;
		
		textMesh.text = originalString;
		
		for (int i = 0; i < parameters.Length; i++)
		{
			// Each pass replaces the first '%' still present with the next parameter, working left
			// to right. Example: "Get % of %" with {"3","5"} gives "Get 3 of 5". Parameters left
			// over once no '%' remains are ignored.
			int index = textMesh.text.IndexOf('%');
			
			if(index == -1)
				break;
			
			textMesh.text = textMesh.text.Remove(index, 1);
			textMesh.text = textMesh.text.Insert(index, strings[i]);
		}
	}

	protected override void OnUpdateLanguage()
	{
		base.OnUpdateLanguage();
		// Literal backslash-n sequences in the stored text become real line breaks.
		textMesh.text = originalString = LocalizationManager.GetString(key).Replace("\\n", Environment.NewLine);
		
		InsertSubStrings(parameters);
	}
	
	public void Initialize()
	{
		AssignToLocalizationManager();
	}
}
