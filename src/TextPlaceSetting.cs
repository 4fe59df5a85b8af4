/*
 * Lets word wrapping be tried out on the attached GUIText, in edit mode as well, because of
 * ExecuteInEditMode. Pressing Space wraps dataTest at maxChar characters per line. InitCleanUp
 * replaces each discard string in dataTest with a space.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class TextPlaceSetting : MonoBehaviour {
    public List<string> discartStrings;
    public string dataTest;
    public int maxChar;
    public string[] strs;
    void InitCleanUp() {
        foreach (string s in discartStrings) {
            dataTest = dataTest.Replace(s, " ");
        }
    }


    /// <summary>
    /// Greedy word wrap. The running count includes one space per word, and a line breaks when
    /// adding the next word would exceed the limit. For example, "aa bbb cc d" with limit 6 gives
    /// "aa bbb\ncc d". A word longer than the limit sits alone on its line, unbroken.
    /// </summary>
    public void SetTextChars(string data, int maxInALine) {
        strs = data.Split();
        string str = string.Empty;
        str += strs[0];
        int iCount;
        iCount = str.ToCharArray().Length;
        for (int i = 1; i < strs.Length; i++) {
            iCount++;
            int strCount = strs[i].ToCharArray().Length;
            iCount += strCount;
            if (iCount > maxInALine) {
                iCount = strs[i].ToCharArray().Length;
                str += "\n";
                str += strs[i];
            }
            else {
                str += " " + strs[i];
            }
        }
        guiText.text = str;
    }


    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            SetTextChars(dataTest, maxChar);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow)) {
        }
    }


    /// <summary>
    /// Breaks by raw character count, ignoring word boundaries. The check fires after the count
    /// passes the limit, so each line holds limit+1 characters. For example, "abcdefgh" with limit
    /// 3 gives "abcd\nefgh\n".
    /// </summary>
    public void SetTextCharsWithoughtSpace(string data, int maxInALine) {
        char[] str = data.ToCharArray();
        string resultedStr = string.Empty;
        string tempStr = string.Empty;
        int countChar = 0;
        for (int i = 0;i < str.Length;i++){
            tempStr += str[i];
            countChar++;
            if ( countChar > maxInALine) {
                Debug.Log("Adding Value " + tempStr);
                resultedStr+= tempStr + "\n";
                countChar = 0;
                tempStr = string.Empty;
            }
        }
        resultedStr += tempStr;

        guiText.text = resultedStr;


    }

}
