/*
 * Logs a marker when it starts. StartOld and LogQualityLevel report the quality level and
 * resolution through MSGR.Message. StartOld halves the fullscreen resolution only while the static
 * isWasHere is false, then sets the flag so later calls skip that step.
 */
using UnityEngine;

public class ScriptForDebug : MonoBehaviour {
    static bool isWasHere = true;
    void Start()
    {
        Debug.Log("debStart");
    }

    void StartOld()
    {
        MSGR.Message("Start Scene Q Level " + QualitySettings.GetQualityLevel().ToString());
        MSGR.Message(string.Format("{0}/{1} res", Screen.width, Screen.height));
        // Reads the quality level again after 0.1 s of game time.
        this.StartCoroutine(this.WaitTime(0.1f, () =>
        {
            MSGR.Message("New Q Level " + QualitySettings.GetQualityLevel().ToString());
        }, TimeType.GameTime));
        if (!isWasHere)
        {
            isWasHere = true;
            var resol = Screen.currentResolution;
            Screen.SetResolution(resol.width/2, resol.height/2, true);
        }
        var resol2 = Screen.currentResolution;
        MSGR.Message(string.Format("Resolution is {0},{1}", resol2.width, resol2.height));
    }

    static void LogQualityLevel()
    {
        MSGR.Message("New Q Level " + QualitySettings.GetQualityLevel().ToString());
    }
}
