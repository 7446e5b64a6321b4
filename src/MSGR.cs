using System.Collections.Generic;
using UnityEngine;

// See IBM website
// https://www.ibm.com/developerworks/library/j-diag1/index.html

// Singletone messages, which will be displayed on the screen
// Working without MonoBehaviour object
public static class MSGR 
{
    /// <summary>
    /// A fixed-size ring of lines once Init has run; Message adds a line and drops the oldest one.
    /// </summary>
    public static List<string> messStrs;
    public static bool ShowFlag = true;
    public static bool firstTimeInit = true;


	// Methods for Messenger
    public static void ShowMsgBox()
	{
		ShowFlag = true;
	}

    public static void HideMsgBox()
	{
		ShowFlag = false;
	}

    /// <summary>
    /// Fills the list with count placeholders so later reads up to that count never run out of
    /// range.
    /// </summary>
    public static void Init(int count , string initstring = "")
    {
        messStrs = new List<string>();

        for (int i=0; i<count; i++)
		{
			messStrs.Add (initstring);
		}
    }

    /// <summary>
    /// Without Init the new list is empty, and RemoveAt then drops the message just added.
    /// </summary>
    public static void Message(string message)
    {
        if(messStrs == null)
        {
			messStrs = new List<string> ();
        }

        messStrs.Add(message);
        messStrs.RemoveAt(0);
    }

}
