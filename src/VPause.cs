/*
 * Pause panel that stops game time, raises onPause, fades in its background and slides MovePad
 * when enabled. OnBack plays the sequence backwards, and the rewind callback disables the panel,
 * which restores time and raises onBackGame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VPause : VScene {

	public RectTransform MovePad;

	private Image back;

	Sequence sequence;

    public delegate void PauseDelegate();

    public static event PauseDelegate onPause;

    public static event PauseDelegate onBackGame;

    protected override void OnEnable()
    {
        base.OnEnable();       

        if (onPause != null)
        {
            onPause();
        }

        Time.timeScale = 0;
		// SetUpdate(true) runs the tween on unscaled time, which it needs because timeScale was
		// just set to 0. Turning autokill off keeps the sequence alive for PlayBackwards.
		sequence = DOTween.Sequence().SetUpdate(true).SetAutoKill(false);

		VDOTweenHelper.Process (sequence);



		// The Y move is relative, so MovePad goes down by 1349 on open and back up by the same
		// amount on rewind.
		sequence.
		Append(back.DOFade(0.5f, 0.5f)).
		Join(MovePad.DOLocalMoveY(-1349f, 0.5f).SetRelative()).
		OnRewind(() => 
		{
			gameObject.SetActive(false);
		});			
    }

    void OnDisable()
    {
        Time.timeScale = 1;

        if (onBackGame != null)
        {
            onBackGame();
        }
    }

	public override bool OnBack()
    {
		sequence.PlayBackwards ();

		// Always returns true, so VBack pops the panel at once, before the rewind ends.
		return true;
    }

	protected override void Awake()
	{
		base.Awake ();

		back = GetComponent<Image> ();
	}
}
