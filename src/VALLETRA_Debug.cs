/*
 * Appends log lines to a UI Text through a static instance. Log needs Start to have run first,
 * since instance is null before that.
 */
using UnityEngine;
using UnityEngine.UI;

public class VALLETRA_Debug : MonoBehaviour
{
    public Text logText;

    static VALLETRA_Debug instance;


    void Start()
    {
        instance = this;
        logText.text = "Start Debug\n";
    }

    //-----Static Function to call to for debugging
    public static void Log(string logValue)
    {
        instance.logText.text += logValue +"\n";
    }
	
}
