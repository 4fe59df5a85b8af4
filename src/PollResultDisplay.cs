/*
 * Turns poll results into text. GetDataFromJson builds one PollResultData from a JSON response.
 * ShowResult appends a list of them to resultText1 or resultText2, depending on each entry's
 * position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Poll result data.
/// </summary>
[Serializable]
public struct PollResultData
{
	public string responseCode;
	public string responseMSG;


	// Polling data
	public string question;
	public string a;
	public string b;
	public string c;
	public string d;

	public static PollResultData GetDataFromJson(string JsonStr, string questionNo) {
		PollResultData temp = new PollResultData();
		// A missing key or bad JSON ends in the catch, which returns the fields set so far.
		// question comes from the argument and is set first, so it survives; the later fields stay
		// null.
		try {

			temp.question = questionNo;
			JsonData data = JsonMapper.ToObject (JsonStr);
			temp.responseCode = data [ "Response Code" ].ToString();

			temp.responseMSG = data [ "Message" ].ToString();

			temp.a =  data[ "Data" ]["polldata"] ["option_1"].ToString();
			temp.b =  data[ "Data" ]["polldata"] ["option_2"].ToString();
			temp.c =  data[ "Data" ]["polldata"] ["option_3"].ToString();
			temp.d = data[ "Data" ]["polldata"] ["option_4"].ToString();

			return temp;
		} catch {
			return temp;
		}

	}
}
public class PollResultDisplay : MonoBehaviour {

	public Action closeCallBack;
	PollResultData[] pollresultData;
	public Text resultText1;
	public Text resultText2;
	void Start ()
	{
	}

	public void ShowResultData(List<PollResultData> pollResultData)
	{
	}

	public void Close()
	{
		if (closeCallBack != null) {
			closeCallBack ();
		}
	}

	/// <summary>
	/// Appends instead of replacing, so a second call repeats the text. Indices 0 and 1 go to
	/// resultText1 and the rest to resultText2: with 5 entries, indices 2 to 4 land in resultText2.
	/// Each entry gives the question, four lettered option lines and two blank lines.
	/// </summary>
	public void ShowResult(List<PollResultData> pollresultData)
	{

		for (int index = 0; index < pollresultData.Count; index++) {
			if (index < 2) {
				resultText1.text += pollresultData [index].question + "\n";
				resultText1.text += "A - " + pollresultData [index].a + "\n";
				resultText1.text += "B - " + pollresultData [index].b + "\n";
				resultText1.text += "C - " + pollresultData [index].c + "\n";
				resultText1.text += "D - " + pollresultData [index].d + "\n";
				resultText1.text += "\n\n";

			} else {
				resultText2.text += pollresultData [index].question + "\n";
				resultText2.text += "A - " + pollresultData [index].a + "\n";
				resultText2.text += "B - " + pollresultData [index].b + "\n";
				resultText2.text += "C - " + pollresultData [index].c + "\n";
				resultText2.text += "D - " + pollresultData [index].d + "\n";
				resultText2.text += "\n\n";

			}

		}
	}
}
