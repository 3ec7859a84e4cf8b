/*
 * Handles back in the game scene by showing the pause object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : VScene
{
    public GameObject Pause;

    public override bool OnBack()
    {
        Pause.SetActive(true);
        return false;
    }
}
