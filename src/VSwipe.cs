/*
 * Runs a horizontal paging carousel with indicator dots, driven by drags and left/right buttons.
 * Awake wires the buttons and starts a coroutine that waits until Init gives the page count, then
 * builds the pages and dots and raises OnGenerationEnd. Dragging moves swipeParent with the
 * pointer; on release Swipe tweens it to a page, moves the highlight dot, records the page in
 * static startSwipe and toggles the buttons. A static instance lets dot clicks reach MoveTo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using System;

public class VSwipe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Button LeftMoveButton;
	public Button RightMoveButton;
	/// <summary>
	/// Margin subtracted from twice the screen centre when deciding, on release, whether a page
	/// lies close enough to snap to.
	/// </summary>
	public float threshold;

	private float currentDist;
	private float offset;
	private Vector3 globalMousePos;
	public RectTransform swipeParent;
	private RectTransform[] dots;
	/// <summary>
	/// Template for the dot clones; after generation it becomes the moving highlight marker.
	/// </summary>
	public RectTransform dot;
	public Sprite activeDot;
	public Sprite inactiveDot;
	public float dot_offset;
	private RectTransform[] swipes;
	public GameObject swipePrefab;
	public int swipeCount;

	private bool initComplete;
	public float center_screen_in_pixel;
	/// <summary>
	/// Static, so the last shown page carries over to a new VSwipe instance; Init with updated true
	/// resets it to 0.
	/// </summary>
	private static int startSwipe = 0;
	private RectTransform currentSwipe;

	private static VSwipe instance;
	private RectTransform canvasRt;

	// Invoked after the swipes have been generated. Returns swipe objects(RectTransform[]).
	public event Action<RectTransform[]> OnGenerationEnd;

	public void OnEndDrag(PointerEventData eventData)
	{
		// Takes the first page, in array order, within (2 × centre − threshold) of the screen
		// centre that is not already current; width 1080 and threshold 200 give a limit of 880.
		// With no match currentSwipe is unchanged and the strip snaps back.
		foreach (RectTransform swipe in swipes)
		{
			currentDist = Mathf.Abs(center_screen_in_pixel - swipe.position.x);

			if (currentDist < (center_screen_in_pixel * 2f - threshold) && swipe != currentSwipe)
			{
				currentSwipe = swipe;
				break;
			}
		}

		Swipe(Array.IndexOf(swipes, currentSwipe));
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRt, eventData.position, eventData.pressEventCamera, out globalMousePos))
		{
			// Keeps the grab point fixed relative to the strip so it does not jump under the
			// pointer.
			offset = swipeParent.position.x - globalMousePos.x;
		}

		// Stops running snap tweens so they don't fight the drag.
		DOTween.KillAll();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRt, eventData.position, eventData.pressEventCamera, out globalMousePos))
		{
			swipeParent.position = new Vector3(globalMousePos.x + offset, swipeParent.position.y, swipeParent.position.z);
		}
	}

	void Awake()
	{
		DOTween.Init();
		instance = this;
		canvasRt = FindObjectOfType<Canvas>().GetComponent<RectTransform>();

		LeftMoveButton.onClick.AddListener(() => MoveToDirection(-1));
		RightMoveButton.onClick.AddListener(() => MoveToDirection(1));
		MoveButtonSwitcher();

		StartCoroutine(WaitForInitComplete());
	}

	private void CreateSwipes()
	{
		GenerateSwipes();
		GenerateDots();

		if (OnGenerationEnd != null) OnGenerationEnd(swipes);
	}

	private IEnumerator WaitForInitComplete()
	{
		while(!initComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		CreateSwipes();
	}

	public void Init(int levelCount, bool updated = false)
	{
		swipeCount = levelCount;
		if (updated)
		{
			startSwipe = 0;
		}
		initComplete = true;
	}

	public static void MoveTo(Dot dot)
	{
		instance.Swipe(Array.IndexOf(instance.dots, dot.GetComponent<RectTransform>()));
	}

	public void MoveToDirection(int direction)
	{
		VSound.Tap();
		// Clamped so the buttons never step past the first or last page.
		int targetIndex = Mathf.Clamp(startSwipe + direction, 0, swipeCount - 1);
		Swipe(targetIndex);
		
		MoveButtonSwitcher();
	}

	private void MoveButtonSwitcher()
	{
		LeftMoveButton.gameObject.SetActive(startSwipe != 0);
		RightMoveButton.gameObject.SetActive(startSwipe != swipeCount - 1);
	}

	private void Swipe(int index)
	{
		swipeParent.DOKill();
		// Target x centres the chosen page: canvas width 1080 and 3 pages give 1080, 0, -1080 for
		// index 0, 1, 2, cancelling page offsets of -1080, 0, 1080.
		swipeParent.DOLocalMoveX(canvasRt.sizeDelta.x / 2 * (swipeCount - 1) - canvasRt.sizeDelta.x * index, 0.5f);
		dot.DOLocalMoveX(dots[index].localPosition.x, 0.1f);

		currentSwipe = swipes[index];
		startSwipe = index;
		MoveButtonSwitcher();
	}

	private void GenerateSwipes()
	{
		center_screen_in_pixel = Screen.width / 2;
		swipes = new RectTransform[swipeCount];

		float parentOffset = canvasRt.sizeDelta.x / 2 * (swipeCount - 1) - canvasRt.sizeDelta.x * startSwipe;

		swipeParent.sizeDelta = new Vector2(canvasRt.sizeDelta.x * swipeCount, canvasRt.sizeDelta.y);
		swipeParent.localPosition = new Vector3(parentOffset, 0, 0);

		float swipeOffset = -0.5f * canvasRt.sizeDelta.x * (swipeCount - 1);

		// Page 0 is the prefab object itself, not a copy; only the later pages are instantiated
		// and sized to the canvas.
		swipes[0] = swipePrefab.GetComponent<RectTransform>();
		swipes[0].localPosition = new Vector3(swipeOffset, 0, 0);
		swipes[0].gameObject.name = "Swipe0";

		for (int i = 1; i < swipeCount; i++)
		{
			swipes[i] = V.Insta<RectTransform>(swipePrefab, swipeParent);
			swipes[i].localPosition = new Vector3(swipeOffset + canvasRt.sizeDelta.x * i, 0, 0);
			swipes[i].sizeDelta = canvasRt.sizeDelta;
			swipes[i].gameObject.name = "Swipe" + i;
		}

		// Read once the pages exist, so a drag that reaches no other page snaps back to this one.
		currentSwipe = swipes[startSwipe];
	}
	
	private void GenerateDots()
	{
		dots = new RectTransform[swipeCount];
		// Centres the dot row: 3 dots with dot_offset 40 start at -(1.5 - 0.5) × 40 = -40, giving
		// -40, 0, 40.
		Vector3 offset = new Vector3(-(swipeCount / 2f - 0.5f) * dot_offset, dot.localPosition.y, dot.localPosition.z);

		for (int i = 0; i < swipeCount; i++)
		{
			RectTransform go = Clone<RectTransform>(dot.gameObject);
			go.SetParent(dot.transform.parent);
			go.localPosition = offset + Vector3.right * dot_offset * i;
			go.GetComponent<Image>().sprite = inactiveDot;
			go.GetComponent<Image>().SetNativeSize();
			dots[i] = go;
		}

		// The original dot becomes the on-top highlight; its Dot component is removed and raycasts
		// disabled so clicks reach the clones, which still carry Dot.
		dot.SetAsLastSibling();
		dot.localPosition = dots[startSwipe].localPosition;

		Destroy(dot.GetComponent<Dot>());
		dot.GetComponent<Image>().raycastTarget = false;
	}

	public static T Clone<T>(GameObject prefab) where T : Component
	{
		GameObject go = Instantiate(prefab);

		RectTransform rT = go.GetComponent<RectTransform>();
		rT.SetParent(prefab.transform.parent);
		rT.localScale = Vector3.one;
		// Copies the name so the clone lacks Unity's "(Clone)" suffix.
		go.name = prefab.name;

		return go.GetComponent<T>();
	}
}
