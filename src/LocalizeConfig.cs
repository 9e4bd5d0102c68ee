/*
 * Inspector-edited table of localized strings. Get returns the English text in slot 0 and the
 * Chinese text in slot 1 for one entry. Every inspector edit reloads Localization.
 */
using UnityEngine;

public class LocalizeConfig : MonoBehaviour 
{
    public LocalString[] localizations;

    public string[] Get(int index)
    {
        string[] local = new string[2];
        local[0] = localizations[index].english;
        local[1] = localizations[index].chinese;
        
        return local;

    }

    void OnValidate()
    {
        Localization.Reload();
    }
}

[System.Serializable]
public class LocalString
{
    public string key;
    public string english;
    public string chinese;
}
