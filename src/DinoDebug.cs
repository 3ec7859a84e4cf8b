/*
 * Destroys the GameObject it sits on as soon as it wakes.
 */
using UnityEngine;

public class DinoDebug : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }

}
