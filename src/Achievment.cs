/*
 * Stores game progress in PlayerPrefs and calls PlayerPrefs.Save after every write. A global
 * "stage" int counts tutorial steps. Each dino's assembly state is one int keyed by its enum name:
 * a missing key means not enabled, 1 means enabled and 2 means complete. Two float timings per
 * dino are keyed by the name plus a suffix and read back as -1 when unset.
 */
using UnityEngine;

public static class Achievment
{
    const string TIME_KOPAY = "TimeKopay";
    const string TIME_ASSEMBLY = "TimeAssembly";
    const int enableAssemblyKey = 1;
    const int assemblyCompleteKey = 2;


    public static void TutorialSetNextStage(string callScript)
    {
        // A missing stage reads as -1, so the first call stores 0; a stored 3 becomes 4.
        var v = PlayerPrefs.GetInt("stage", -1);
        PlayerPrefs.SetInt("stage", ++v);
        PlayerPrefs.Save();
        Debug.Log("Achievment: TutorialSetNextStage " + v + " by " + callScript);
    }

    public static void SetEnableAssembly(Dino.DINO dino)
    {
        // One key per dino holds both states, 1 enabled and 2 complete; a complete dino stays 2.
        if (!IsAssemblyComplete(dino))
            PlayerPrefs.SetInt(dino.ToString(), enableAssemblyKey);
        PlayerPrefs.Save();
        Debug.Log("Achievment: Enable assembly for " + dino);
    }

    public static bool IsAssemblyEnabled(Dino.DINO dino)
    {
        // True for both state 1 and state 2, since only the key's existence is checked.
        return PlayerPrefs.HasKey(dino.ToString());
    }

    public static void SetAssemblyComplete(Dino.DINO dino)
    {
        // Overwrites any earlier state, so a dino can become complete without first being enabled.
        PlayerPrefs.SetInt(dino.ToString(), assemblyCompleteKey);
        PlayerPrefs.Save();
        Debug.Log("Achievment: Assembly complete for " + dino);
    }

    public static bool IsAssemblyComplete(Dino.DINO dino)
    {
        // An absent key reads as 0, so a dino never touched is not complete.
        return PlayerPrefs.GetInt(dino.ToString()) == assemblyCompleteKey;
    }

    public static void SaveTimeKopay(Dino.DINO dino, float value)
    {
        PlayerPrefs.SetFloat("" + dino + TIME_KOPAY, value);
        PlayerPrefs.Save();
        Debug.Log("Achievment: SaveTimeKopay " + dino + " " + value);
    }

    public static float GetTimeKopay(Dino.DINO dino)
    {
        return PlayerPrefs.GetFloat("" + dino + TIME_KOPAY, -1f);
    }

    public static void SaveTimeAssembly(Dino.DINO dino, float value)
    {
        PlayerPrefs.SetFloat("" + dino + TIME_ASSEMBLY, value);
        PlayerPrefs.Save();
        Debug.Log("Achievment: SaveTimeAssembly " + dino + " " + value);
    }

    public static float GetTimeAssembly(Dino.DINO dino)
    {
        return PlayerPrefs.GetFloat("" + dino + TIME_ASSEMBLY, -1f);
    }
}
