/*
 * Moves a ScrollRect vertically by a fixed step each frame and fills the tagged scroll content
 * with one slot per sprite: a LayoutElement-sized parent holding an AspectRatioFitter-fitted
 * image, with the slots then shuffled into random order. Up and Down stop any running move first,
 * so only one Move coroutine runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public	class Scroller: MonoBehaviour {
	public	float		ShakalRatio;
	public	float		MoveSpeed = 0.005f;
	public	float		ParentWidht = 228;
	public	float		ParentHeight = 200;
	private	ScrollRect	scroll;

	void		Awake () {
		scroll = GetComponent<ScrollRect> ();
	}

	public void	Up () {
		StopAllCoroutines ();
		StartCoroutine (Move (-1));
	}

	public void	Down () {
		StopAllCoroutines ();
		StartCoroutine (Move (1));
	}

	IEnumerator	Move (int direction) {
		// Up (-1) runs until the position reaches 0 and Down (1) until it reaches 1; at the
		// default MoveSpeed of 0.005 a full traverse takes about 200 frames.
		while (direction < 0 ? scroll.verticalNormalizedPosition > 0 : scroll.verticalNormalizedPosition < 1) {
			scroll.verticalNormalizedPosition += direction * MoveSpeed;
			yield return new WaitForEndOfFrame ();
		}
	}

	public void	FillScroller (Dictionary<Sprite, Vector3> bones) {
		Sprite[] 	tmp_bones = new Sprite[bones.Count];
		int			i = 0;

		// Only the keys are kept; the Vector3 values are ignored.
		foreach (var bone in bones) {
			tmp_bones[i++] = bone.Key;
		}
		FillScroller (tmp_bones);		
	}

	public void	FillScroller (Sprite[] bones) {
		RectTransform	rt = GameObject.FindGameObjectWithTag ("scrollcontent").GetComponent<RectTransform> ();

		foreach (var bone in bones) {
			float widht = bone.texture.width;
			float height = bone.texture.height;

			var _parent = new GameObject ("Parent " + bone.name);
			var _parentRect = _parent.AddComponent<RectTransform>();
			var _parentLO = _parent.AddComponent<LayoutElement>();
			_parentLO.preferredWidth = ParentWidht;
			_parentLO.preferredHeight = ParentHeight;
			_parentRect.SetParent (rt);
			_parentRect.localScale = Vector3.one;

			float wh = widht / height;
			// ShakalRatio acts as a threshold: a 100x50 sprite in a 228-wide slot with ShakalRatio
			// 2 gives 2.28 > 2, so it is sized to 200x200 and WidthControlsHeight then derives a
			// height of 100. Square sprites match neither case and use FitInParent.
			bool isWidht = (wh) > 1 && ParentWidht / widht > ShakalRatio;
			bool isHeight = (wh) < 1 && ParentHeight / height > ShakalRatio;

			var _bone = new GameObject (bone.name);
			var _boneRect = _bone.AddComponent<RectTransform> ();
			var _bImg = _bone.AddComponent<Image> ();
			_bImg.sprite = bone;

			var _boneARF = _bone.AddComponent<AspectRatioFitter> ();
			_boneARF.aspectRatio = wh;
			if (!isWidht && !isHeight)
				_bone.GetComponent<AspectRatioFitter> ().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
			else {
				if (isWidht) {
					_bone.GetComponent<AspectRatioFitter> ().aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
					widht *= ShakalRatio;
					height = ParentHeight;
				}
				else if (isHeight) {
					_bone.GetComponent<AspectRatioFitter> ().aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
					widht = ParentWidht;
					height *= ShakalRatio;
				}
				_parent.name = "Shakalim " + (isWidht ? "widht: " : "height: ") + bone.name;
				_boneRect.sizeDelta = new Vector2 (widht, height);
			}
			_boneRect.SetParent (_parentRect);
			_boneRect.localScale = Vector3.one;
			_parentRect.gameObject.AddComponent<DragImage>().BoneImage = _bImg;
			// A transparent Image still counts as a raycast target, so the whole slot receives
			// pointer events.
			_parentRect.gameObject.AddComponent<Image> ().color = new Color (0, 0, 0, 0);
		}

		foreach (Transform t in rt.transform) {
			t.GetComponent<RectTransform>().SetSiblingIndex (Random.Range (0, rt.transform.childCount));
		}
	}
}
