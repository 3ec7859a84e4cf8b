/*
 * Acts as a dig spot whose hidden image advances one state per click while its button is
 * interactable; state 2 disables the button and either reveals Bone via Kopay.Fly and raises
 * onComplete, or plays an empty sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pit: MonoBehaviour {
	public	Image 			Bone;
	public	RectTransform	parentAspectFilter;
	public	delegate void	EmptyDelegate();
	public static	event EmptyDelegate	onComplete;
	private	Image			image;
	/// <summary>
	/// Starts at -1 so the first click yields 0, fading the image in from the transparent start set
	/// in Awake.
	/// </summary>
	private int				_state = -1;

	private int				state {
		get {
			return _state;
		}
		set {
			switch (value) {
			case 0:
				image.DOFade (1, 0);
				break;
			case 1:
				image.sprite = StateSprite.sprites[1];
				break;
			case 2:
				image.sprite = StateSprite.sprites[2];
				GetComponent<Button> ().interactable = false;
				if (Bone.sprite != null) {
					Bone.enabled = true;
					Kopay.Fly (Bone);
					// onComplete is static, so its handlers hear a find from every pit.
					if (Pit.onComplete != null)
						Pit.onComplete ();
				}
				else
					sndempty[UnityEngine.Random.Range(0, sndempty.Length)].play();
				break;
			}
			_state = value;
		}
	}
	private VSound[]	snddig = new VSound[3];
	private VSound[]	sndempty = new VSound[3];

/**********************************************/
	void				Awake () {
		DOTween.Init();
		image = GetComponent<Image> ();
		image.DOFade (0, 0);
		snddig[0] = VSound.New("dig1");
		snddig[1] = VSound.New("dig2");
		snddig[2] = VSound.New("dig3");
		sndempty[0] = VSound.New("empty1");
		sndempty[1] = VSound.New("empty2");
		sndempty[2] = VSound.New("empty3");
	}

/**********************************************/
	public void       	OnClick() {
		if (!GetComponent<Button> ().interactable)
			return ;
		state++;
		snddig[UnityEngine.Random.Range(0, snddig.Length)].play();
	}
}
