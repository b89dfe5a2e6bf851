/*
 * Localized text whose % placeholders are filled with parameters. The parameters are kept, so
 * OnUpdateLanguage can reload the string for the new language and fill them in again.
 */
using UnityEngine;

[System.Serializable]
public class LocalizedString : LocalizedObject
{
    string originalString = string.Empty;
    string[] parameters = new string[0];
    string text = string.Empty;

    public LocalizedString(string key)
        : base(key)
    {
    }

    public string Text
    {
        get
        {
            if (string.IsNullOrEmpty(text))
                return originalString;
            else 
                return text;
        }
    }

    public string InsertSubStrings(params string[] strings)
    {
        if (strings == null)
            strings = new string[0];

        if (!isAssigned)
            AssignToLocalizationManager();

        parameters = strings;

        text = originalString;

        // Each % is replaced in order, and the search resumes after the inserted value, so a %
        // inside a value is kept. E.g. "% of %" with ["3", "5"] gives "3 of 5". Extra values are
        // ignored and extra % are left in place.
        int start = 0;
        for (int i = 0; i < parameters.Length; i++)
        {
            int index = text.IndexOf('%', start);
            if (index == -1)
                break;

            text = text.Remove(index, 1);
            text = text.Insert(index, strings[i]);
            start = index + strings[i].Length;
        }

        return text;
    }

    protected override void OnUpdateLanguage()
    {
        base.OnUpdateLanguage();
        text = originalString = LocalizationManager.GetString(key).Replace("\\n", System.Environment.NewLine);
        InsertSubStrings(parameters);
    }

    public static implicit operator string(LocalizedString ls)
    {
        if (!ls.isAssigned)
            ls.AssignToLocalizationManager();

        return ls.text;
    }
}
