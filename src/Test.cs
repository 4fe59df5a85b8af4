/*
 * Loads the "Application" scene asynchronously on Start and copies the load progress into the
 * slider each frame. It also holds helpers: GetRectOfTexture turns a GameObject's 0-to-1 position
 * and scale into a pixel Rect with a top-left origin, and VailidateJSON logs JSONDATA one
 * character at a time.
 */
using AlnoTro.SearchResponse;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Security.Cryptography;

public class Test : MonoBehaviour {

    public Pair pairData;
    public List<Pair> insPair;
    public string JSONDATA;
    public System.Collections.Stack testStack;
    public GUITexture textureTarget;
    public string TextCOntent;
    public GUISkin customSkin;
    public Slider slider;

    void  Start()
    {
        StartCoroutine(LoadLevel1());
        
    }

    IEnumerator LoadLevel1()
    {
        // async.progress runs from 0 up; the loop yields one frame per step until isDone.
        AsyncOperation async = Application.LoadLevelAsync("Application");
        while (!async.isDone)
        {
            Debug.Log(async.progress);
            slider.value = async.progress;
            yield return 0;
        }
        Debug.Log(async.progress);
        
    }

    Rect GetRectOfTexture(GameObject texture)
    {
        Rect rect = new Rect();

        Vector3 pos = texture.transform.position;
        // Worked example: position (0.5, 0.5) with scale (0.2, 0.1) on a 1000x800 screen gives x
        // 0.4 → 400, y 0.55 → 0.45 → 360, width 200, height 80.
        pos.x -= texture.transform.lossyScale.x/2;
        pos.y += texture.transform.lossyScale.y / 2; // (Semms like y was inverse)
        pos.y = 1 - pos.y; // (Semms like y was inverse)
        rect.x = pos.x * Screen.width;
        rect.y = pos.y * Screen.height;
        rect.width = texture.transform.lossyScale.x*Screen.width;
        rect.height = texture.transform.lossyScale.y * Screen.height;


       return rect;
    }

    void OnGUI1 ()
    {
    }


    void VailidateJSON()
    {
        foreach (char ch in JSONDATA)
        {
            Debug.Log(ch.ToString());
        }
    }
}

[SerializeField]
public class Pair
{
    public char open;
    public char closed;

    public Pair(char start, char close)
    {
        this.open = start;
        this.closed = close;
    }

    bool IsContain(char data)
    {
        return open == data || closed == data ? true : false;
    }

    public int GetContainIndex(char data)
    {
        // Returns 0 for open, 1 for closed and -1 for any other character. When open and closed
        // are the same character, the result is 0.
        return IsContain(data) ? (data == open ? 0 : 1) : -1;
    }

}
