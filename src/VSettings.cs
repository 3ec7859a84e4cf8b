/*
 * Settings panel that, like VPause, pushes itself onto the back stack and animates in through a
 * sequence guarded by VDOTweenHelper. On back it plays the sequence in reverse and hides once
 * rewound. It raises OnOpen when enabled and OnClose when disabled, and leaves time scale alone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class VSettings : VScene {

	public event Action OnOpen;
	public event Action OnClose;

	public RectTransform MovePad;

	public Image BackButtonImage;

	private Image back;

	Sequence sequence;

	protected override void Awake()
	{
		base.Awake ();
	
		back = GetComponent<Image> ();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if (OnOpen != null) 
		{
			OnOpen ();
		}

		// A zero-length fade makes the back button transparent at once so it can fade in with the
		// panel.
		BackButtonImage.GetComponent<Image> ().DOFade (0f, 0f);

		sequence = DOTween.Sequence().SetAutoKill(false);		

		VDOTweenHelper.Process (sequence);

		sequence.
		Append(back.DOFade(0.5f, 0.5f)).
		Join(MovePad.DOLocalMoveX(0f, 0.5f)).
		Join(BackButtonImage.DOFade(1f, 0.5f)).
		OnRewind(() => 
			{
				gameObject.SetActive(false);
			});			
	}

	public override bool OnBack()
	{
		sequence.PlayBackwards ();

		return true;
	}

	void OnDisable()
	{
		if (OnClose != null)
		{
			OnClose ();
		}

	}



}
