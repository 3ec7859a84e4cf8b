/*
 * Back navigation as a stack. Layers holds IBack entries in push order. A back request, from the
 * escape key, VButtons.OnBack or Back(), asks the top entry to close and pops it only when its
 * OnBack returns true. Layers and enableESC are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class VBack : MonoBehaviour {

	public static List<IBack> Layers = new List<IBack>();

	public static bool enableESC = true;

	void OnEnable () 
	{
		VButtons.OnBack += onClickHandle;       
	}

	static void onClickHandle () 
    {
		// Nothing happens while no layer is pushed.
		if (Layers.Count > 0 && Layers [Layers.Count - 1].OnBack ()) 
        {
	        Layers.RemoveAt (Layers.Count - 1);
    	}
    }

    public static void Back()
    {
        onClickHandle();
    }

    void OnDisable () 
    {

        VButtons.OnBack -= onClickHandle;       
    }

    void Update()
    {
        // ESC is ignored while enableESC is false, which VDOTweenHelper sets during its
        // animations.
        if (Input.GetKeyDown(KeyCode.Escape) && enableESC)
        {
            Back();
        }
    }

    void OnDestroy()
    {
        // Destroying any VBack empties the shared stack.
        Layers.Clear();
    }
}
