/*
 * Swaps a UI button's normal, pressed and disabled sprites for language-specific ones loaded from
 * Resources during Awake, and then removes itself. It reads the language index and system language
 * name from the shared LaunchTimeScript instance, so that instance must already be set. It returns
 * early, leaving the button as authored, when langIndex is -1 or when langIndex is listed in
 * langIndicesNotSupported.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLocalizationScript : MonoBehaviour {
	
	[SerializeField]
	private string imageName;
    [SerializeField]
    private int[] langIndicesNotSupported;
	
	private Image img;
    private Button btn;
    SpriteState spriteState;
	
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
        btn = GetComponent<Button>();

		// Paths take the form Localization/<language>-<imageName>, with Pressed or Disabled added
		// for the other states; for example, French and Play give Localization/French-Play and
		// Localization/French-PlayPressed.
		img.sprite = Resources.Load("Localization/"+locale+"-"+imageName, typeof(Sprite)) as Sprite;
        spriteState.pressedSprite = Resources.Load("Localization/" + locale + "-" + imageName +"Pressed", typeof(Sprite)) as Sprite;
        spriteState.disabledSprite = Resources.Load("Localization/" + locale + "-" + imageName +"Disabled", typeof(Sprite)) as Sprite;

        // SpriteState is a struct, so it is filled in first and then assigned to the button as a
        // whole.
        btn.spriteState = spriteState;
        Destroy(this);
	}
}
