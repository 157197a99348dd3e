/*
 * Every frame, in edit mode as well as play mode, writes a version label into the Text on this
 * object: "v", then either Application.version or a version cut from a nine-digit integer, then a
 * beta or alpha mark.
 */
using UnityEngine;

using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class DisplayAppVersion : MonoBehaviour
{
	[Space]public bool isAlpha = true;

    public bool isBeta;

    [Space]
    public bool overrideAppVersion;
    public int versionOverride = 100000001;

    public Text versionText { get; private set; }

    private void OnEnable()
    {
        if (!versionText)
        {
            versionText = GetComponent<Text>();
        }
    }

    private void Update()
    {
         versionText.text = "v" + GetVersionFromBuildID();
    }

    public string GetVersionFromBuildID()
    {
        string suffix = null;

        string buildVersion = null;

        // Beta takes precedence over alpha. If neither is set, suffix stays null, which
        // string.Format writes as nothing.
        if (isBeta)
        {
            suffix = "ᵦ";
        }
        else if (isAlpha)
        {
            suffix = "ɑ";
        }

        if (!overrideAppVersion)
        {
            buildVersion = string.Format("{0}{1}", Application.version.ToString(), suffix);
        }
        else
        {
            buildVersion = string.Format("{0}.{1}.{2}.{3}{4}", versionOverride.ToString().Substring(0, 1), versionOverride.ToString().Substring(1, 2), versionOverride.ToString().Substring(3, 3), versionOverride.ToString().Substring(6, 3), suffix);
        }


        return buildVersion;
    }
}
