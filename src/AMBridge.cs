/*
 * Provides a lazily created singleton that survives scene loads, plus a static build configuration
 * that other scripts read for the language list and an unlock flag.
 */
using UnityEngine;

public class AMBridge : MonoBehaviour
{
    static AMBridge instance;

    public static AMBridge Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access creates the GameObject and keeps it across scene loads, so
                // later accesses return this same component.
                instance = new GameObject("AMBridge").AddComponent<AMBridge>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
    
    #region Configurations
    
    public static BuildParams BuildConfig
    {
        // Each read builds a new struct holding only "EN" with unlock false.
        get { return new BuildParams(new string[] { "EN" }, false); }
    }
    #endregion

    public struct BuildParams
    {
        public string[] language;
        public bool unlock;

        public BuildParams(string[] language, bool unlock)
        {
            this.language = language;
            this.unlock = unlock;
        }
    }
}
