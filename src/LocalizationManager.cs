using UnityEngine;
using I2.Loc;

/// <summary>
/// Keeps one instance across scene loads and wraps I2 term lookups.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;


    private void Awake()
    {
        if(!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } 
        else
        {
            Destroy(gameObject);
        }
    }



    /// <summary>
    /// Returns null for a missing or empty term, so callers must allow for null.
    /// </summary>
    public string GetLocalizedText(string termKey, bool fixRTL = true, bool doTitleCase = false, bool ignoreAllCaps = true)
    {
        var result = I2.Loc.LocalizationManager.GetTermTranslation(termKey, fixRTL);

        if (string.IsNullOrEmpty(result))
        {
            return null;
        }
        else
        {
            // Title casing happens only on request, and then only when ignoreAllCaps is false.
            if (doTitleCase) { result = ToTitleCase(result, ignoreAllCaps); }
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Words of three characters or fewer are kept as they are, uncapitalized.
    /// </summary>
    public string ToTitleCase(string value, bool ignoreAllCaps)
    {
        bool setToCap = true;
        string newString = null;
        string[] split = value.Split(' ');

        int i = 0;
        foreach (string s in split)
        {
            if (s.Length > 0)
            {
                setToCap = true;
                string endBinding = s.Substring(s.Length - 1, 1);

                // Words that start with "[" or end with "]" keep their case, as do words already
                // in upper case.
                if (s.Length > 3 && s.Substring(0, 1) != "[" && endBinding != "]" && !ignoreAllCaps && s != s.ToUpper())
                {
                    foreach (char c in s)
                    {
                        if (setToCap)
                        {
                            newString += char.ToUpper(c);
                            setToCap = false;
                        }
                        else
                        {
                            newString += char.ToLower(c);
                        }
                    }
                } else
                {
                    newString += s;
                }

                // A space follows every word except the last one; empty words, from repeated
                // spaces, are dropped, and an empty last word leaves a trailing space.
                if (i < split.Length - 1)
                {
                    newString += " ";
                }
            }
            i++;

            

        }

   
        
        // Null when the value holds only spaces.
        return newString;
    }

}
