/*
 * Animates a UI Image by cycling its sprite through Frames forever, holding each frame for its own
 * delay and pausing after every full pass; playback starts after an initial wait or when Play is
 * called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

    public class GifEmulator : MonoBehaviour
    {   
        public Sprite[] Frames;
        public int[] Delays;
        public float DelayBeforeStart = 0f;
        public float DelayBetweenRepeat = 2f;
        public bool StartOnAwake = true;
        
        // Use this for initialization
        IEnumerator Start()
        {
                // The start delay is waited even when automatic playback is off.
                yield return new WaitForSeconds(DelayBeforeStart);
            
                if (StartOnAwake)
                    StartCoroutine(AnimationRoutine());
        }
        
        public void Play()
        {            
                StartCoroutine(AnimationRoutine());
        }

        IEnumerator AnimationRoutine()
        {
            var img = GetComponent<Image>();
                while (true)
                {
                        for (int frame = 0; frame < Frames.Length; frame++)
                        {
                                img.sprite = Frames[frame];                                
                                // Delays are in hundredths of a second, so 10 holds a frame for
                                // 0.1 s; Delays needs at least as many entries as Frames.
                                yield return new WaitForSeconds(Delays[frame] * 0.01f);
                        }
                        yield return new WaitForSeconds(DelayBetweenRepeat);
                }
        }
}
