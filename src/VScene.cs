/*
 * Base for panels on the back stack: Awake sets the language and translates the Text objects
 * found, each enable pushes the panel onto VBack.Layers, and OnBack just hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VScene : MonoBehaviour, IBack  {

	protected virtual void Awake()
	{
		VLocalize.SetLanguage ();
		VLocalize.Translate (FindObjectsOfType<Text> ());
	}

	protected virtual void OnEnable () 
	{	
		VBack.Layers.Add (this);
	}

	public virtual bool OnBack () 
	{
		gameObject.SetActive (false);

		return true;
	}
}
