/*
 * Handlers for UI buttons that load a scene, activate an object or raise the static OnBack event,
 * each followed by a click sound. The click VSound is created on first use from the "Click"
 * resource.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


  /// <summary>
  /// Script for buttons who want to use BACK system
  /// </summary>
public class VButtons : MonoBehaviour {

	public delegate void ButtonDelegate ();
	public static event ButtonDelegate OnBack;

    static VSound _click;

    const string CLICK_FILE_NAME = "Click";

    public static VSound click
    {
        
        get
        {
            if (_click == null)
            {
                _click = VSound.New(CLICK_FILE_NAME);
                // The sound object is kept across scene loads so one object serves every scene. A
                // destroyed one would compare equal to null and be created again.
                DontDestroyOnLoad(_click);
            }

            return _click;
        }
       
    }

    public void LoadLevel(string level)
    {
        // LoadScene completes in a later frame, and the click object survives the load, so the
        // sound still plays.
        SceneManager.LoadScene(level);

        click.play();
    }

	public void ActiveObject(GameObject go)
	{
		go.SetActive (true);

        click.play();
	}

	public void Back () 
    {
		if (OnBack != null) 
        {
			OnBack ();
		}

        click.play();
	}

}
