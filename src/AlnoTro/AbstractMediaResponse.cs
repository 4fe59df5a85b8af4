/*
 * Turns server JSON, parsed with LitJson, into a tree of media objects.
 * MediaResponse.GetObjectByJson reads the response code and, only when it is "100", reads the
 * message and the "Data" object. AbstractMediaData.GetObjectByJson then builds either a
 * DownLoadableMediaData or a TextMediaData from the numeric "type" field. Each of those asks
 * AbstractLaunchData.GetLaunchDataOfType for a launch-data subclass built from the "lauchData"
 * object. Add-on flags are read last into a fresh AddOnsData. Nested objects are passed down as
 * JSON text via ToJson and parsed again at each level, so every factory takes a string rather than
 * a JsonData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace AlnoTro {
    /// <summary>
    /// Base for parsed responses. The fields are public and filled by the static factories, not by
    /// a constructor, so a response built any other way starts with all three null.
    /// </summary>
    public abstract class AbstractMediaResponse : IMediaInfo {

        public string ResponseCode;
        public string Message;
        public AbstractMediaData mediaData;

        /// <summary>
        /// Reads only Data.type, as text, and converts it to Int16 before casting to the enum. For
        /// example, {"Data":{"type":"3"}} gives (eMediaTypes)3. Non-numeric text makes
        /// Convert.ToInt16 throw FormatException, and a number outside the Int16 range throws
        /// OverflowException.
        /// </summary>
        public static eMediaTypes GetTypeByJsonStr(string jsonStr) {

            JsonData dataRef = JsonMapper.ToObject(jsonStr);
            eMediaTypes type = (eMediaTypes)Convert.ToInt16(dataRef["Data"]["type"].ToString());
            return type;

        }


        /// <summary>
        /// Always produces a MediaResponse, so the abstract type is the only thing callers see.
        /// </summary>
        public static AbstractMediaResponse GetMediaInfo(string jsonStr) {
            return MediaResponse.GetObjectByJson(jsonStr);

        }
    }

    public class MediaResponse : AbstractMediaResponse {

        /// <summary>
        /// The code key is read as "Response Code", with a space. Any value but the exact string
        /// "100" stops parsing early.
        /// </summary>
        public static MediaResponse GetObjectByJson(string jsonStr) {
            JsonData jSonobject = JsonMapper.ToObject(jsonStr);
            MediaResponse data = new MediaResponse();
            data.ResponseCode = jSonobject["Response Code"].ToString();
            // On a non-"100" code, Message and mediaData stay null, so callers must check
            // ResponseCode before touching mediaData.
            if (data.ResponseCode != "100")
                return data;
           
            data.Message = jSonobject["Message"].ToString();
            // The "Data" object is turned back into JSON text and handed to the media factory,
            // which picks the concrete subclass.
            data.mediaData = AbstractMediaData.GetObjectByJson(jSonobject["Data"].ToJson());
            return data;
        }

    }


    /// <summary>
    /// The constructor is private, so instances only come from the two static parsers below.
    /// </summary>
    public class CommentData {
        public string CommentId;
        public string CommentValue;
        public string CommentDate;

        private CommentData() {

        }

        /// <summary>
        /// Walks the array at Data.launchdata.comments and parses each element separately, logging
        /// it with a 1-based index. An empty array yields an empty list.
        /// </summary>
        public static List<CommentData> GetCommentsOfJSON(string jsonValue) {
            List<CommentData> listData = new List<CommentData>();
            JsonData jRef = JsonMapper.ToObject(jsonValue);
            for (int i = 0; i < jRef["Data"]["launchdata"]["comments"].Count; i++) {
                Debug.Log("Value = " + (i + 1) + "\n" + jRef["Data"]["launchdata"]["comments"][i].ToJson());

                listData.Add(CommentData.GetCommentDataOfJSON(jRef["Data"]["launchdata"]["comments"][i].ToJson()));
            }
            return listData;
        }

        public static CommentData GetCommentDataOfJSON(string JSONValue) {
            CommentData data = new CommentData();
            JsonData dataRef = JsonMapper.ToObject(JSONValue);
            // CommentId is filled from "commentedby", CommentValue from "comment" and CommentDate
            // from "commentedon", all kept as strings.
            data.CommentId = dataRef["commentedby"].ToString();
            data.CommentValue = dataRef["comment"].ToString();
            data.CommentDate = dataRef["commentedon"].ToString();

            return data;
        }

    }

    public class SurveyData {
        public string Question;
        public string Option1;
        public string Option2;
        public string Option3;
        public string Option4;
        public string QuestionID;

        /// <summary>
        /// True only when the question and all four options are non-empty and none is the
        /// placeholder "NA" or "na". The check is case-sensitive, so "Na" passes, and QuestionID is
        /// not checked at all.
        /// </summary>
        public bool IsVailid() {
            return ((!string.IsNullOrEmpty(Question) && Question != "NA" && Question != "na") &&
                (!string.IsNullOrEmpty(Option1) && Option1 != "NA" && Option1 != "na") &&
                (!string.IsNullOrEmpty(Option2) && Option2 != "NA" && Option2 != "na") &&
                (!string.IsNullOrEmpty(Option3) && Option3 != "NA" && Option3 != "na") &&
                (!string.IsNullOrEmpty(Option4) && Option4 != "NA" && Option4 != "na"));
        }
        /// <summary>
        /// Maps the keys question, option_1 to option_4 and pollid.
        /// </summary>
        public static SurveyData GetObjectOfJSON(string jsonStr) {
            SurveyData data = new SurveyData();
            JsonData dataRef = JsonMapper.ToObject(jsonStr);
            data.Question = dataRef["question"].ToString();
            data.Option1 = dataRef["option_1"].ToString();
            data.Option2 = dataRef["option_2"].ToString();
            data.Option3 = dataRef["option_3"].ToString();
            data.Option4 = dataRef["option_4"].ToString();
            data.QuestionID = dataRef["pollid"].ToString();
            return data;
        }

        /// <summary>
        /// Fixed placeholder with QuestionID left null. IsVailid returns true for it, because every
        /// text is filled.
        /// </summary>
        public static SurveyData GetDummy() {
            return new SurveyData() {
                Question = "Dummy Question",
                Option1 = "Option1",
                Option2 = "Option2",
                Option3 = "Option3",
                Option4 = "Option4",
            };
        }
    }
    #region Add  Ons
    /// <summary>
    /// Optional features attached to a media item. NoOfLikes stays -1 unless likes are switched on
    /// and a count was read. A null CommentsData or SurveyQuestionData means the feature is off.
    /// </summary>
    public class AddOnsData {
        public int NoOfLikes;
        public bool IsShareAssets;
        public bool IsShareExperence;
        public List<CommentData> CommentsData;
        public SurveyData SurveyQuestionData;



        public bool IsDownload;
        public bool IsPinup;

        /// <summary>
        /// Not set in the constructor, so it keeps the bool default of false until parsing sets it.
        /// </summary>
        public bool IsUserLiked;

        public AddOnsData() {
            this.NoOfLikes = -1;
            this.IsShareAssets = false;
            this.IsShareExperence = false;
            CommentsData = null;
            this.SurveyQuestionData = null;
            this.IsDownload = false;
            this.IsPinup = false;

        }
        /// <summary>
        /// Logs the scalar flags, but for comments and survey it logs only that they are present,
        /// not their contents.
        /// </summary>
        public void PrintData() {
            Debug.Log("NoOfLikes = " + NoOfLikes);
            Debug.Log("IsShareAssets = " + IsShareAssets);
            Debug.Log("IsShareExperence = " + IsShareExperence);
            if (CommentsData != null) {
                Debug.Log("CommentsData");
            }
            if (SurveyQuestionData != null) {
                Debug.Log("SurveyQuestionData");
            }
            Debug.Log("IsDownload = " + IsDownload);
            Debug.Log("IsPinup = " + IsPinup);
        }

    }
    #endregion

    /// <summary>
    /// Common fields for every media item. Type is the parsed enum, with the Android 3D variant
    /// already folded into Unity3DObject by the downloadable parser.
    /// </summary>
    public abstract class AbstractMediaData : IMediaData {
        public eMediaTypes Type ;
        public string Title ;
        public string Description;
        public AddOnsData DataAddOns;
        public AbstractLaunchData launchData ;
        /// <summary>
        /// The JSON is parsed here once to choose the subclass and read the add-ons. The chosen
        /// subclass then parses the same string again for its own fields.
        /// </summary>
        public static AbstractMediaData GetObjectByJson(string jsonStr) {

            AbstractMediaData returnedData = null;
            JsonData jSonData = JsonMapper.ToObject(jsonStr);
            eMediaTypes type = (eMediaTypes)Convert.ToInt16(jSonData["type"].ToString());
            // The Android 3D type is treated as Unity3DObject, so it takes the downloadable branch
            // below.
            if(type == eMediaTypes.Unity3DObjectAndroid){
                Debug.Log("Unity Android 3D Object");
                type = eMediaTypes.Unity3DObject ;
            }

            // Audio, video, image and 3D models carry mediaName. Every other type is parsed as
            // TextMediaData.
            if (type == eMediaTypes.AUDIO || type == eMediaTypes.VIDEO || type == eMediaTypes.IMAGE|| type == eMediaTypes.Unity3DObject) {
               returnedData= DownLoadableMediaData.GetObjectByJson(jsonStr);
            }
            else {
                returnedData= TextMediaData.GetObjectByJson(jsonStr);
            }
            // Overwrites any add-ons the subclass might have set. Every flag starts from the
            // AddOnsData defaults.
            returnedData.DataAddOns = new AddOnsData();
            #region  Add Ons
            // Each add-on sits in its own try block, so a missing key or an unparseable value
            // leaves only that default. Convert.ToBoolean accepts "true"/"false" in any letter
            // case, while "1" throws and is swallowed.
            try {
                returnedData.DataAddOns.IsShareExperence=Convert.ToBoolean(jSonData["shareexperience"].ToString());
            }
            catch {
            }
            try {
                returnedData.DataAddOns.IsPinup=Convert.ToBoolean(jSonData["pinup"].ToString());
            }
            catch {
            }
            try {
                returnedData.DataAddOns.IsDownload=Convert.ToBoolean(jSonData["download"].ToString());
            }
            catch {
            }
            try {
                returnedData.DataAddOns.IsShareAssets=Convert.ToBoolean(jSonData["shareasset"].ToString());
            }
            catch {
            }
            // The count is read only when "like" is true. For example, like "true" with nooflikes
            // "12" gives 12, while like "false" or a bad count leaves -1.
            try{
                if(Convert.ToBoolean(jSonData["like"].ToString()))
                    returnedData.DataAddOns.NoOfLikes=Convert.ToInt32(jSonData["nooflikes"].ToString());
            }
            catch {
            }
            try {
                returnedData.DataAddOns.IsUserLiked=Convert.ToBoolean(jSonData["isliked"].ToString());
            }
            catch {
            }
            // A true "comment" flag yields an empty list. The comments themselves are not read
            // here.
            try {
                if (Convert.ToBoolean(jSonData["comment"].ToString()))
                    returnedData.DataAddOns.CommentsData=new List<CommentData>();
            }
            catch {
            }
            // A true "survey" flag attaches the dummy question, not survey data from this JSON.
            try {
                if (Convert.ToBoolean(jSonData["survey"].ToString()))
                    returnedData.DataAddOns.SurveyQuestionData=SurveyData.GetDummy();
            }
            catch {
            }
            returnedData.DataAddOns.PrintData();
            #endregion
            return returnedData;
        }   
    }

    /// <summary>
    /// Used for audio, video, image and 3D types, adding the mediaName string.
    /// </summary>
    public class DownLoadableMediaData : AbstractMediaData {
        public string MediaName;
        public static DownLoadableMediaData GetObjectByJson(string jsonStr) {
            DownLoadableMediaData objData = new DownLoadableMediaData();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            // Type is re-read from the JSON and re-mapped here, because this factory does not
            // receive the caller's already-mapped value.
            objData.Type = (eMediaTypes)Convert.ToInt16(dataJson["type"].ToString());
            if(objData.Type == eMediaTypes.Unity3DObjectAndroid){
                Debug.Log("Unity Android 3D Object");
                objData.Type = eMediaTypes.Unity3DObject;
            }
            objData.Title = dataJson["title"].ToString();
            objData.Description = dataJson["description"].ToString();
            objData.MediaName = dataJson["mediaName"].ToString();


            // The key is "lauchData" as spelled in the payload. For IMAGE the launch factory
            // returns null, so launchData is null for images.
            objData.launchData = AbstractLaunchData.GetLaunchDataOfType(objData.Type, dataJson["lauchData"].ToJson());


            return objData;
        }
    }

    /// <summary>
    /// Receives every type other than the four downloadable ones. The Android 3D type never reaches
    /// it, because the caller maps that type to Unity3DObject first.
    /// </summary>
    public class TextMediaData : AbstractMediaData {
        public static TextMediaData GetObjectByJson(string jsonStr) {
            TextMediaData objData  = new TextMediaData();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Type = (eMediaTypes)Convert.ToInt16(dataJson["type"].ToString());
            objData.Title = dataJson["title"].ToString();
            objData.Description = dataJson["description"].ToString();
            objData.launchData= AbstractLaunchData.GetLaunchDataOfType(objData.Type,dataJson["lauchData"].ToJson());
            return objData;
        }
    }


    public abstract class AbstractLaunchData : ILaunchData {


        /// <summary>
        /// Picks the parser by media type. IMAGE, COMMENT, LIKE, POLL_RESULT and any value not
        /// listed leave the result null, so callers must null-check launchData.
        /// </summary>
        public static AbstractLaunchData GetLaunchDataOfType(eMediaTypes type,string jsonDataStr) {

            AbstractLaunchData returnedData = null;
            switch (type) {
                case eMediaTypes.VIDEO:
                    returnedData=VideoLaunchdata.GetObjectByJson(jsonDataStr);
                    break;
                case eMediaTypes.AUDIO:
                    returnedData=AudioLaunchdata.GetObjectByJson(jsonDataStr);
                    break;
                case eMediaTypes.IMAGE:
                    break;
                case eMediaTypes.Unity3DObject:
                    returnedData=Unity3DObjectData.GetObjectByJson(jsonDataStr);
                    break;
                case eMediaTypes.POLL:
                    returnedData=PollQuestionLaunchData.GetObjectByJson(jsonDataStr);
                    break;
                case eMediaTypes.COMMENT:
                    break;
                case eMediaTypes.HYPERLINK:
                    returnedData=HyperLinkLaunchData.GetObjectByJson(jsonDataStr);
                    break;
                case eMediaTypes.LIKE:
                    break;
                case eMediaTypes.POLL_RESULT:
                    break;
                case eMediaTypes.TEXT:
                    returnedData=TextLaunchData.GetObjectByJson(jsonDataStr);
                    break;
                case eMediaTypes.TEXTWITHHYPERLINK:
                    returnedData= TextWithHyperLinkLaunchData.GetObjectByJson(jsonDataStr);
                    break;
                // The Android variant is parsed exactly like Unity3DObject.
                case eMediaTypes.Unity3DObjectAndroid:
                    returnedData=Unity3DObjectData.GetObjectByJson(jsonDataStr);
                    break;
            }
            return returnedData;
        }

    }

    /// <summary>
    /// Holds only the "url" string of the launch object.
    /// </summary>
    public class VideoLaunchdata : AbstractLaunchData {
        public string Url;
        public static VideoLaunchdata GetObjectByJson(string jsonStr) {
            VideoLaunchdata objData = new VideoLaunchdata();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Url = dataJson["url"].ToString();
            return objData;
        }
    }

    public class AudioLaunchdata : AbstractLaunchData {
        public string Url;
        public static AudioLaunchdata GetObjectByJson(string jsonStr) {
            AudioLaunchdata objData = new AudioLaunchdata();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Url = dataJson["url"].ToString();
            return objData;
        }
    }


    /// <summary>
    /// Same shape as the video and audio launch data, but it also logs the URL it read.
    /// </summary>
    public class Unity3DObjectData : AbstractLaunchData {
        public string Url;
        public static Unity3DObjectData GetObjectByJson(string jsonStr) {
            Unity3DObjectData objData = new Unity3DObjectData();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Url = dataJson["url"].ToString();
            Debug.Log("Unity 3D Object LaunchData Is Genereted URL:" + objData.Url);
            return objData;
        }
    }
    public class PollQuestionLaunchData : AbstractLaunchData {
        public List<QuestionDataForPoll> PollQuestions;
        /// <summary>
        /// The constructor creates the list, so PollQuestions is never null and stays empty for an
        /// empty "questions" array.
        /// </summary>
        private PollQuestionLaunchData() {
            PollQuestions = new List<QuestionDataForPoll>();
        }

        /// <summary>
        /// Each element of "questions" is logged with a 1-based number and parsed by
        /// QuestionDataForPoll.
        /// </summary>
        public static PollQuestionLaunchData GetObjectByJson(string jsonStr) {
            PollQuestionLaunchData obj = new PollQuestionLaunchData();
            JsonData jsonRef = JsonMapper.ToObject(jsonStr);
            for (int i = 0; i < jsonRef["questions"].Count; i++) {
                Debug.Log("Question " + (i + 1) + " = " + jsonRef["questions"][i].ToJson());
                obj.PollQuestions.Add(QuestionDataForPoll.GetQuestionByJSON(jsonRef["questions"][i].ToJson()));
            }
            return obj;
        }
    }


    /// <summary>
    /// Always holds exactly four options, numbered "1" to "4" in key order. Unlike
    /// SurveyData.IsVailid, nothing here filters empty or "NA" option texts.
    /// </summary>
    public class QuestionDataForPoll {
        public string Question;
        public List<Option> Options;
        public string QuestionID;

        public class Option {
            public string optionNumber;
            public string text;
        }

        private QuestionDataForPoll() {
            Options = new List<Option>();
        }
        public static QuestionDataForPoll GetQuestionByJSON(string jsonStr) {
            QuestionDataForPoll dataMain = new QuestionDataForPoll();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            dataMain.Question = dataJson["question"].ToString();
            dataMain.QuestionID = dataJson["pollid"].ToString();

            Option Option1 = dataMain.GetOption("1", dataJson["option_1"].ToString());
            dataMain.Options.Add(Option1);

            Option Option2 = dataMain.GetOption("2", dataJson["option_2"].ToString());
            dataMain.Options.Add(Option2);

            Option Option3 = dataMain.GetOption("3", dataJson["option_3"].ToString());
            dataMain.Options.Add(Option3);

            Option Option4 = dataMain.GetOption("4", dataJson["option_4"].ToString());
            dataMain.Options.Add(Option4);

            return dataMain;
        }


        /// <summary>
        /// Small builder that pairs an option number with its display text.
        /// </summary>
        private Option GetOption(string optNo, string txt) {
            return new Option() {
                optionNumber = optNo,
                text = txt,
            };
        }
    }


    /// <summary>
    /// Reads only "text". The link is carried by TextWithHyperLinkLaunchData instead.
    /// </summary>
    public class HyperLinkLaunchData : AbstractLaunchData {
        public string Text;
        public static HyperLinkLaunchData GetObjectByJson(string jsonStr) {
            HyperLinkLaunchData objData = new HyperLinkLaunchData();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Text = dataJson["text"].ToString();
            return objData;
        }
    }

    public class TextLaunchData : AbstractLaunchData {
        public string Text;
        public static TextLaunchData GetObjectByJson(string jsonStr) {
            TextLaunchData objData = new TextLaunchData();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Text = dataJson["text"].ToString();
            return objData;
        }
    }

    /// <summary>
    /// Reads the display text from "text" and the link from "link".
    /// </summary>
    public class TextWithHyperLinkLaunchData : AbstractLaunchData {
        public string Text;
        public string URl;
        public static TextWithHyperLinkLaunchData GetObjectByJson(string jsonStr) {
            TextWithHyperLinkLaunchData objData = new TextWithHyperLinkLaunchData();
            JsonData dataJson = JsonMapper.ToObject(jsonStr);
            objData.Text = dataJson["text"].ToString();
            objData.URl = dataJson["link"].ToString();
            return objData;
        }
    }
}
