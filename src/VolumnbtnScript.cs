/*
 * Runs the sound menu: a main volume button fades a bar with foreground and background toggle
 * buttons in or out, and each toggle switches one music channel. Start reads both states from the
 * shared GameData, sets the matching sprites and applies the states to SoundManagerScript. Each
 * toggle then flips its state, swaps its sprite, updates the sound manager and writes the state
 * back into GameData. The main icon shows off only when both channels are off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VolumnbtnScript : MonoBehaviour
{
	private Image volumnImg;
	[SerializeField]
	private Image barImg , foregroundVolumnImg , backgroundVolumnImg;
	internal bool foreMusicState , backMusicState;
	

	bool open = false;
	/// <summary>
	/// Whether the main icon currently shows on; it should be true when at least one channel is on.
	/// </summary>
	internal bool music=true;
	
	public float speed = 4.0f;

	void Start () 
	{
		volumnImg = GetComponent<Image>();

		GameData tmp = ManagerScript.manager.gameData;
		foreMusicState = tmp.foreMusicState;
		backMusicState = tmp.backMusicState;

		if( !foreMusicState )
			foregroundVolumnImg.sprite = Resources.Load("SoundTexture/foregroundOff" , typeof(Sprite)) as Sprite;

		if( !backMusicState )
			backgroundVolumnImg.sprite = Resources.Load("SoundTexture/backgroundOff" , typeof(Sprite)) as Sprite;

		if( !foreMusicState && !backMusicState )
		{
			music = false;
			volumnImg.sprite = Resources.Load("SoundTexture/volumnOff" , typeof(Sprite)) as Sprite;
		}

		SoundManagerScript.soundManager.TurnBackgroundMusic( backMusicState );
		SoundManagerScript.soundManager.TurnForegroundMusic( foreMusicState );


	}

	void DecideVolumnImgSprite()
	{
		// Changes the icon only when music disagrees with either channel being on, for example
		// when the last channel is turned off.
		if( music != ( foreMusicState || backMusicState ) )
		{
			Debug.Log( "Loaded" );
			// The assignment flips music, and the new value picks the sprite.
			if( music = !music )
				volumnImg.sprite = Resources.Load("SoundTexture/volumnOn" , typeof(Sprite)) as Sprite; 
			else
				volumnImg.sprite = Resources.Load("SoundTexture/volumnOff" , typeof(Sprite)) as Sprite;
		}
	}
		
	public void volumnClickListener()
	{
	
		// open flips on each click: true fades the toggles in and false fades them out.
		// StopAllCoroutines cancels any fade still running so two fades never set the colours at
		// once.
		if( (open = !open) == true )
		{
			StopAllCoroutines();
			StartCoroutine(FadeInButtons());
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(FadeOutButtons());
		}
	}
	
	private IEnumerator FadeOutButtons()
	{
		
		// The toggles stop responding as soon as the fade-out starts, and the panel is deactivated
		// once alpha falls below 0.02.
		foregroundVolumnImg.GetComponent<Button>().interactable = false;
		backgroundVolumnImg.GetComponent<Button>().interactable = false;

		Color oldColor = new Color(1,1,1,1);
		Color target = new Color(1,1,1,0);
        
		
		for(;;)
		{
			// Each frame, alpha moves 6*deltaTime of the way toward 0; at 60 fps that is 0.1, so
			// alpha goes 1, 0.9, 0.81 and so on.
			oldColor = Color.Lerp(oldColor, target, 6f*Time.deltaTime);
			Color tmp = new Color(1,1,1,oldColor.a);
			barImg.color = backgroundVolumnImg.color = foregroundVolumnImg.color = tmp;
			
			if(tmp.a<0.02)
			{
				tmp = new Color(1,1,1,0);
				backgroundVolumnImg.color = foregroundVolumnImg.color = tmp;

				backgroundVolumnImg.transform.parent.gameObject.SetActive( false );
				yield break;
			}
			yield return null;
		}
	}
	
	private IEnumerator FadeInButtons()
	{
        // The panel is activated before fading so the images can render. The fade-in is slower, at
        // 2*deltaTime, and snaps to full opacity at 0.95.
        backgroundVolumnImg.transform.parent.gameObject.SetActive( true );
		foregroundVolumnImg.GetComponent<Button>().interactable = true;
		backgroundVolumnImg.GetComponent<Button>().interactable = true;

		Color oldColor = new Color(1,1,1,0);
		Color target = new Color(1,1,1,1);
		
		
		for(;;)
		{
			oldColor = Color.Lerp(oldColor, target, 2f*Time.deltaTime);
			Color tmp = new Color(1,1,1,oldColor.a);
			barImg.color = backgroundVolumnImg.color = foregroundVolumnImg.color = tmp;
			
			if(tmp.a>=0.95)
			{
				tmp = new Color(1,1,1,1);
				backgroundVolumnImg.color = foregroundVolumnImg.color = tmp;
				yield break;
			}
			yield return null;
		}
	}

	public void TurnBackgroundVolumn()
	{
		// The assignment flips the state, and the new value picks the sprite.
		if( backMusicState = !backMusicState )
			backgroundVolumnImg.sprite = Resources.Load("SoundTexture/backgroundOn" , typeof(Sprite)) as Sprite;
		else
			backgroundVolumnImg.sprite = Resources.Load("SoundTexture/backgroundOff" , typeof(Sprite)) as Sprite;

		SoundManagerScript.soundManager.TurnBackgroundMusic( backMusicState );
		ManagerScript.manager.gameData.backMusicState = backMusicState;
		DecideVolumnImgSprite();
	}

	public void TurnForegroundVolumn()
	{
		// As with the background toggle, the assignment flips the state, and the new value picks
		// the sprite.
		if( foreMusicState = !foreMusicState )
			foregroundVolumnImg.sprite = Resources.Load("SoundTexture/foregroundOn" , typeof(Sprite)) as Sprite;
		else
			foregroundVolumnImg.sprite = Resources.Load("SoundTexture/foregroundOff" , typeof(Sprite)) as Sprite;
		SoundManagerScript.soundManager.TurnForegroundMusic( foreMusicState );
        ManagerScript.manager.gameData.foreMusicState = foreMusicState;
		DecideVolumnImgSprite();
	}
}
