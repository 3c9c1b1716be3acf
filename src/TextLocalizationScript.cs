/*
 * During Awake, replaces a Text component's string with the convertedText entry at the current
 * langIndex and then removes itself; with langIndex -1 the text stays as authored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizationScript : MonoBehaviour
{
	[SerializeField]
	private string[] convertedText;
	
	private Text textField;
	
	// Use this for initialization
	void Awake ()
    {
        int currentLang = LaunchTimeScript.launchScript.langIndex;
        
        if (currentLang == -1)
            return;

		textField = GetComponent<Text>();
		// convertedText must follow the order of supportedLanguages, because langIndex is an index
		// into that list.
		textField.text = convertedText[currentLang];

        Destroy(this);

    }

}
