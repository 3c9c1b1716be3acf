/*
 * Picks a level button's locked or unlocked sprite once, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBtnSprite : MonoBehaviour {

	public Button IdButton;

	public Sprite unLockedSprite;
	public Sprite lockedSprite;

	// Use this for initialization
	void Start () {
	
		// The level id is the RectTransform's local z; for example, z 3.0 gives id 3, unlocked
		// when unlockedLevel is 3 or more.
		int id = Mathf.FloorToInt(GetComponent<RectTransform> ().localPosition.z);
		int unLockedLevel = ManagerScript.manager.gameData.unlockedLevel;

		if (id <= unLockedLevel)
			IdButton.image.sprite = unLockedSprite;
		else
			IdButton.image.sprite = lockedSprite;

		Destroy (this);

	}

}
