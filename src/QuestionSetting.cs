using System;
using UnityEngine;
/// <summary>
/// Spacing and character limits for laying out poll and survey questions, set in the inspector.
/// </summary>
[Serializable]
public class QuestionSettingData
{
		public float heightOfQuestionHeading;
	    public float diff_BW_Heading_Question;
		public float heightOfQuestionDataLine;
		public int maxCharsForQuestion;
		public float diff_BW_Question_Ans;
		public float heightOfAnswer;
		public int maxCharsInOptions;
		public float diff_Ans_Ans;
	    public float diff_Ans_QuestionHeading;
}
/// <summary>
/// Manages the Data Regarding Object Which View to Answer in Poll and Survey
/// </summary>
[Serializable]
public class AnswerVewObjectData
{
		public GameObject BGObject;
		public GUIText TextObject;
}
