/*
 * Static helpers for scene setup: creating an empty object or a prefab copy under a parent,
 * measuring the camera's view at its near clip plane in world units or in an object's local units,
 * laying out a grid of prefab copies, and returning a shuffled copy of a list. The methods share
 * no state. The two size methods depend on Camera.main, and Insta<T>(string) depends on Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class V : MonoBehaviour
{
	/// <summary>
	/// Создает пустой игровой объект
	/// </summary>
	public static GameObject Insta(GameObject parent)
	{
		GameObject go = new GameObject();

		// Setting transform.parent keeps the world pose, so localPosition is reset afterwards to
		// put the object exactly on the parent's origin.
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;

		return go;
	}

	public static T Insta<T>(string prefab) where T : Component
	{
		// The path is relative to a Resources folder, and T is looked up on the new object's root
		// only. If the root has no T, the result is null.
		GameObject go = (GameObject) Instantiate(Resources.Load(prefab));

		return go.GetComponent<T>();
	}

	public static T Insta<T>(GameObject prefab, RectTransform parent) where T : Component
	{
		GameObject go = Instantiate(prefab);

		var rectTransform = go.GetComponent<RectTransform>();

		// SetParent with its default worldPositionStays keeps the world pose, so scale is reset to
		// one afterwards.
		rectTransform.SetParent(parent.transform);
		rectTransform.localScale = Vector3.one;
		// Renaming removes the "(Clone)" suffix that Instantiate adds.
		go.name = prefab.name;

		return go.GetComponent<T>();
	}

    public static Vector2 CalculateScreenSizeInWorldCoords()
    {
        // Находим края сцены в мировых координатах
        Vector3 bottomLeftCorner = Camera.main.ViewportToWorldPoint(new Vector3(0,0,Camera.main.nearClipPlane));
        Vector3 bottomRightCorner = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane));
        Vector3 topRightCorner = Camera.main.ViewportToWorldPoint(new Vector3(1,1,Camera.main.nearClipPlane));

        // Width is the distance between the bottom corners and height the distance between the
        // right corners, both on the near clip plane. For an orthographic camera these equal
        // 2·orthographicSize·aspect by 2·orthographicSize.
        float width = (bottomRightCorner - bottomLeftCorner).magnitude;
        float height = (topRightCorner - bottomRightCorner).magnitude;

        return new Vector2(width, height);
    }


	public static Vector2 CalculateScreenSizeInLocalCoords(GameObject go) 
    {
        // Находим края сцены в мировых координатах
        Vector3 bottomLeftCorner = Camera.main.ViewportToWorldPoint(new Vector3(0,0,Camera.main.nearClipPlane));
        Vector3 bottomRightCorner = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane));
        Vector3 topRightCorner = Camera.main.ViewportToWorldPoint(new Vector3(1,1,Camera.main.nearClipPlane));

        float width = (bottomRightCorner - bottomLeftCorner).magnitude;
        float height = (topRightCorner - bottomRightCorner).magnitude;

		// z is zero, so only the x and y extent is converted.
		Vector3 worldSize = new Vector3 (width, height, 0);

		// The size is converted as a vector, from go's rotation and scale; its position cancels out.
		Vector3 localSize = go.transform.InverseTransformPoint(worldSize) - go.transform.InverseTransformPoint(Vector3.zero);

		return new Vector2 (localSize.x, localSize.y);
	}

	/// <summary>
	/// Matrix the specified prefab, parent, size and topLeft.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="size">Количество ячеек.</param>
	/// <param name="topLeft">Выделенный объем.</param>
	/// <param name="bottomRight">Bottom right.</param>
	public static void Matrix(
		GameObject prefab,
		GameObject parent, 
		Vector2 size,
		Vector2 topLeft, 
		Vector2 bottomRight)
	{

		// Spacing is the span divided by the number of gaps. With topLeft.x = -2, bottomRight.x =
		// 2 and size.x = 5, width is 4 / 4 = 1, so the columns sit at -2, -1, 0, 1, 2.
		float width = Vector2.Distance(new Vector2(topLeft.x, 0),new Vector2(bottomRight.x, 0)) / (size.x - 1);
		float height = Vector2.Distance(new Vector2(0, topLeft.y), new Vector2(0, bottomRight.y)) / (size.y - 1);

		int i = 0;

		// size is a Vector2, so a fractional count rounds up: size.y = 2.5 runs rows 0, 1 and 2.
		for (int y = 0; y < size.y; y++)
		{
			for (int x = 0; x < size.x; x++)
			{
				var go = Instantiate<GameObject>(prefab);
				go.transform.parent = parent.transform;
				go.transform.localScale = Vector3.one;
				// Rows go downward from topLeft.y, and every cell gets a local z of -1. Cells are
				// named 1, 2, 3… in row order, so in a 3×2 grid the second row starts at "4".
				go.transform.localPosition = new Vector3(topLeft.x + width * x, topLeft.y - height * y, -1);
				go.name = (++i).ToString();


			}
		}
	}

	public static List<T> Randomize<T>(List<T> list)
	{
		// The method works on a copy, so the caller's list stays unchanged. Each pass moves one
		// randomly chosen remaining element to the result, and an empty list gives an empty
		// result.
		List<T> templist = new List<T>(list);

		List<T> randlist = new List<T> ();

		int count = templist.Count;

		for (int i = 0; i < count; i++) 
		{
			int rand = Random.Range (0, templist.Count);

			randlist.Add (templist[rand]);

			templist.RemoveAt (rand);
		}

		return randlist;
	}
}
