/*
 * Toggles mute for either music or sound effects. It flips the flag kept in VMusic or VSound and
 * moves the matching VAudioSlider's handle. It shows the state with MuteSprite or, when there is
 * none, by halving the image alpha. Awake pairs it with the first active slider of the same
 * Controller.
 */
using UnityEngine;
using UnityEngine.UI;


public class VAudioButton : MonoBehaviour {

	public enum ControllerAim
	{
		Music,
		Sfx
	}

	public ControllerAim Controller;

	public Sprite MuteSprite;

	private Sprite unmuteSprite;

	private Image image;

	private VAudioSlider audioSlider;

	private bool mute;

	void Awake()
	{
		image = GetComponent<Image> ();

		// The sprite set in the editor is kept as the unmuted look.
		unmuteSprite = image.sprite;

		var sliderArray = FindObjectsOfType<VAudioSlider>();

		// Without a matching slider, audioSlider stays null and a click only changes the flag.
		foreach (var slider in sliderArray) 
		{
			if(slider.Controller == Controller)
			{
				audioSlider = slider;

				break;
			}
		}
	}

	void Start () 
	{
		ChangeState ();
	}

	public void OnClick()
	{
		switch (Controller) 
		{
		case ControllerAim.Music:

			VMusic.mute = !VMusic.mute;

			if(audioSlider != null)
			{
				audioSlider.SetMuteFromButton(VMusic.mute);
			}

			break;
		case ControllerAim.Sfx:

			VSound.Mute = !VSound.Mute;

			if(audioSlider != null)
			{
				audioSlider.SetMuteFromButton(VSound.Mute);
			}

			break;
		}

		// The image is redrawn from the stored flag just written, not from a local copy.
		ChangeState ();

		VSound.Tap ();
	}

	public void ChangeState()
	{
		mute = Controller == ControllerAim.Music ? VMusic.mute : VSound.Mute;

		if(MuteSprite != null)
		{
			image.sprite = mute ? MuteSprite : unmuteSprite;
		}
		else
		{
			image.color = new Color(image.color.r, image.color.g, image.color.b, mute ? 0.5f : 1);
		}
	}

}
