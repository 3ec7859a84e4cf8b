/*
 * A volume slider for music or sound effects. It writes its normalized value to VMusic.volume or
 * VSound.Volume and keeps the mute flag in step: reaching zero mutes, and moving up from a muted
 * state unmutes. Both cases redraw the paired VAudioButton. It remembers the last level so that
 * unmuting from the button can restore it.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class VAudioSlider : MonoBehaviour, IEndDragHandler {

	private VAudioButton button;

	private Slider slider;

	public VAudioButton.ControllerAim Controller;

	private float valueBeforeMute;

	public void OnEndDrag (PointerEventData eventData)
	{
		// Storing the level where a drag ended lets a later mute and unmute return to it.
		valueBeforeMute = slider.normalizedValue;
	}

	void Awake()
	{
		slider = GetComponent<Slider> ();

		var buttonArray = FindObjectsOfType<VAudioButton>();

		// ChangeValue calls into this button, so a button with the same Controller must be active
		// in the scene at Awake.
		foreach (var button in buttonArray) 
		{
			if(button.Controller == Controller)
			{
				this.button = button;

				break;
			}
		}
	}

	void ChangeVolume()
	{
		switch (Controller) 
		{
		case VAudioButton.ControllerAim.Music:

			VMusic.volume = slider.normalizedValue;

			break;

		case VAudioButton.ControllerAim.Sfx:

			VSound.Volume = slider.normalizedValue;

			break;
		}
	}

	void Start () 
	{
		switch (Controller) 
		{
		case VAudioButton.ControllerAim.Music:

			slider.normalizedValue = VMusic.volume;
			break;

		case VAudioButton.ControllerAim.Sfx:

			slider.normalizedValue = VSound.Volume;

			break;
		}
	}


	/// <summary>
	/// Muting stores the current level and drops the handle to 0. Unmuting restores the stored
	/// level, or 0.2 if the stored level is 0. For example, at 0.7 a mute stores 0.7 and shows 0,
	/// and the unmute shows 0.7 again.
	/// </summary>
	public void SetMuteFromButton(bool mute)
	{
		if (mute) 
		{
			valueBeforeMute = slider.normalizedValue;
		} 
		else if(valueBeforeMute == 0)
		{
			valueBeforeMute = 0.2f;
		}

		slider.normalizedValue = mute?0 : valueBeforeMute;
	}

	private void MuteConntrollerAim(bool mute)
	{
		switch (Controller)
		{
		case VAudioButton.ControllerAim.Music:

			VMusic.mute = mute;
			break;

		case VAudioButton.ControllerAim.Sfx:

			VSound.Mute = mute;
			break;
		}
	}


	public void ChangeValue()
	{
		// The volume is written first, then the mute flag is synced. Exactly 0 sets mute; any
		// other value clears mute only if it was set. Both cases redraw the button.
		ChangeVolume ();

		// если ползунок на нуле...
		if (slider.normalizedValue == 0) 
		{
			// то выключаем все звуки
			MuteConntrollerAim(true);

			// и перерисовывем кнопку
			button.ChangeState();
		} 
		// иначе если звук отключен, но мы включаем его слайдером
		else if ((Controller == VAudioButton.ControllerAim.Music ? VMusic.mute : VSound.Mute)) 
		{
			MuteConntrollerAim(false);

			button.ChangeState();
		}



	}
}
