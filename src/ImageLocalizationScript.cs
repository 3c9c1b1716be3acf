/*
 * Replaces an Image's sprite with a language-specific sprite from Resources when the game runs in
 * a supported non-English language, and skips any language index listed as unsupported. It depends
 * on LaunchTimeScript having set langIndex and systemLang. On the loading path it removes itself,
 * so the work runs once per object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLocalizationScript : MonoBehaviour {
	
	[SerializeField]
	private string imageName;
    [SerializeField]
    private int[] langIndicesNotSupported;
	
	private Image img;
	
	void Awake () {
		
        int currentLang = LaunchTimeScript.launchScript.langIndex;
        string locale = LaunchTimeScript.launchScript.systemLang; 
        
        if (currentLang == -1)
            return;

        if (langIndicesNotSupported!=null)
        {
            for (int i = 0; i < langIndicesNotSupported.Length; i++)
            {
                if (currentLang == langIndicesNotSupported[i])
                    return;
            }
        }
        img = GetComponent<Image>();
		img.sprite = Resources.Load("Localization/"+locale+"-"+imageName, typeof(Sprite)) as Sprite;

        Destroy(this);
	}
}
