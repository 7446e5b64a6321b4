/*
 * Keeps a single persistent logger object across scene loads, seeds the static MSGR line buffer
 * once, and appends the text of each exception logged by Unity to that buffer. ResultString joins
 * the first strsCount lines, one per line.
 */
using UnityEngine;

public class Messenger : MonoBehaviour
{
    public static Messenger instance = null;
    public GUIStyle messStyle;
    /// <summary>
    /// Evaluated from the screen size when the component is created.
    /// </summary>
    public Rect Area = new Rect(0, 0, Screen.width, Screen.height/2);
    public string initString = ".";
    public int strsCount = 10;

    // Optionaly MSGR.ShowMsgBox/HIdeMsgBox can be used
    private bool localShowFlag = true;

    void Awake()
    {
        // The first instance is kept and survives scene loads; any later duplicate destroys its
        // own object.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad (gameObject);

            // The static flag limits seeding to one Init per run, even across instances.
            if(MSGR.firstTimeInit)
            {
                MSGR.firstTimeInit = false;
				MSGR.Init (strsCount,initString);

            }
        }
        else 
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled logger receives nothing.
        Application.logMessageReceived += OnException;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnException;
    }

    void OnDestroy()
    {
    }

    void OnException(string logString, string stackTrace, LogType type)
    {
        // Add yours logTyps content
       if (type == LogType.Exception)
        {
            MSGR.Message(logString);
        }
    }

    void Start ()
    {
    }

    void OnGUI ()
    {
    } // OnGUI

    void Update ()
    {


    }

    string ResultString()
    {
        string s = string.Empty;

        // MSGR.Message adds then removes the oldest entry, so the buffer keeps its size. Example:
        // 10 lines, an 11th is added, index 0 is dropped, and 10 remain.
        for (int i=0; i <strsCount; i++)
        {
			s += MSGR.messStrs[i] + "\n";
        }

        return s;
    }
}
