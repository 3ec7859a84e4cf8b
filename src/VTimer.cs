/*
 * Counts whole seconds up from zero after Awake and writes them as mm:ss into a Text on the same
 * object. All state is static, so the last awakened VTimer is the one ShowTime, Stop and label
 * use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class VTimer : MonoBehaviour {

	public bool startOnAwake = true;

    public static float elapsedTime;

    private static Text _label;
    public static Text label
    {
        get
        {
            if (_label == null)
            {
                _label = instance.GetComponent<Text>();
            }
            return _label;
        }
        set
        {
            _label = value;
        }
    }

    private static VTimer instance;
    private static TimeSpan timeSpan;

    // Use this for initialization
    void Awake () {

        instance = this;
        elapsedTime = 0;
        ShowTime(elapsedTime);
        if (startOnAwake)
        {
            StartCoroutine(TimerCountUpRoutine());
        }
    }

    IEnumerator TimerCountUpRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            ShowTime(++elapsedTime);
        }
    }

    public static void ShowTime(float time)
    {
        timeSpan = TimeSpan.FromSeconds(time);
        // Only the Minutes and Seconds parts are shown, so 3725 seconds reads 02:05 and the hour
        // is dropped.
        label.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    public static void Stop()
    {
        // Halts counting by stopping every coroutine on the instance; elapsedTime keeps its value.
        instance.StopAllCoroutines();
    }

    public static string GetStringTime(float value)
    {
        timeSpan = TimeSpan.FromSeconds(value);
        return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }
}
