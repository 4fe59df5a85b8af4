/*
 * Parses the server's JSON reply into a tree of objects: Responses holds the code, message and
 * accounts, each AccountData holds a ConfigFile and its events, and each EventDataInfo holds a
 * SubscriptionInfo. GetResponseByJSON is the entry point. Each level re-serializes its sub-node
 * with ToJson and passes that string to the next level's static factory, which parses it again.
 * Responses, AccountData and EventDataInfo have private constructors, so they are built only by
 * those factories. Accounts are read only when the response code is "100". GetAllEvents and
 * GetConfigOfEvent then search the built tree.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System.Security.Cryptography;

namespace AlnoTro.SearchResponse
{
    public class Responses
    {
        /// <summary>
        /// Kept as the raw string from the JSON and compared with the text "100", not a number.
        /// </summary>
        public string responseCode;
        public string message;
        public List<AccountData> accountData;

        /// <summary>
        /// The list is created here, so a response with a code other than "100" still has an empty,
        /// non-null list. GetAllEvents then returns an empty list instead of failing.
        /// </summary>
        private Responses()
        {
            accountData = new List<AccountData>();
        }

        /// <summary>
        /// Flattens the events in account order, then in each account's event order. Nothing is
        /// removed, so an event listed twice appears twice.
        /// </summary>
        public List<EventDataInfo> GetAllEvents()
        {
            List<EventDataInfo> events = new List<EventDataInfo>();
            foreach (AccountData accData in accountData)
            {
                foreach (EventDataInfo eventData in accData.events)
                {
                    UnityEngine.Debug.Log("Event Added = " + eventData.EventName);
                    events.Add(eventData);
                }
            }
            return events;
        }

        /// <summary>
        /// List.Contains uses Equals, and EventDataInfo does not override it here, so the match is
        /// by reference. Pass the same instance this response built, for example one taken from
        /// GetAllEvents. The first account holding it wins; with no match the result is null.
        /// </summary>
        public ConfigFile GetConfigOfEvent(EventDataInfo eventData)
        {
            ConfigFile config = null;
            foreach (AccountData accData in accountData)
            {
                if (accData.events.Contains(eventData))
                {
                    return accData.configData;
                }
            }
            return config;
        }

        public static Responses GetResponseByJSON(string jsonData)
        {
            UnityEngine.Debug.Log("Json Value : " + jsonData);
            // Malformed JSON makes ToObject throw, and nothing here catches it, so the exception
            // reaches the caller.
            JsonData jsonObj = JsonMapper.ToObject(jsonData);
            Responses response = new Responses();

            // The key is "Response Code", with a space. If it or "Message" is missing, LitJson
            // throws KeyNotFoundException out of this method.
            response.responseCode = jsonObj["Response Code"].ToString();
            response.message = jsonObj["Message"].ToString();
            // Any code other than "100" returns straight away with only the code and message
            // filled in.
            if (response.responseCode != "100")
            {
                return response;
            }
            UnityEngine.Debug.Log("Total Account Nos = " + jsonObj["Data"].Count);
            // "Data" must be an array. Each element becomes one AccountData, in order.
            for (int i = 0; i < jsonObj["Data"].Count; i++)
            {
                UnityEngine.Debug.Log("Account No = " + (i + 1) + "\n" + jsonObj["Data"][i].ToJson());
                AccountData accData = AccountData.GetAccountDataOfJson(jsonObj["Data"][i].ToJson());
                response.accountData.Add(accData);
            }
            return response;
        }

    }
    /// <summary>
    /// Groups one account's ID, its config and its events.
    /// </summary>
    public class AccountData
    {
        public string AccountID;
        public List<EventDataInfo> events;
        public ConfigFile configData;

        private AccountData()
        {
            events = new List<EventDataInfo>();
        }

        /// <summary>
        /// Reads "config" first, then "accountid", then "events". There is no try here, so a
        /// missing key aborts the whole GetResponseByJSON call.
        /// </summary>
        public static AccountData GetAccountDataOfJson(string JSON)
        {

            UnityEngine.Debug.Log(JSON);
            AccountData accData = new AccountData();
            JsonData jsonObj1 = JsonMapper.ToObject(JSON);
            #region OPT1
            // A failure inside the config is swallowed by GetConfigResponseByJSON, so the account
            // is still built with a partly filled ConfigFile.
            accData.configData = ConfigFile.GetConfigResponseByJSON(jsonObj1["config"].ToJson());
            accData.AccountID = jsonObj1["accountid"].ToString();
            for (int i = 0; i < jsonObj1["events"].Count; i++)
            {
                UnityEngine.Debug.Log("Event No = " + (i + 1) + "\n" + jsonObj1["events"][i].ToJson());
                EventDataInfo eventData = EventDataInfo.GetEventResponseByJSON(jsonObj1["events"][i].ToJson());
                accData.events.Add(eventData);
            }
            #endregion
            return accData;
        }



    }
    /// <summary>
    /// Every field except subscriptions, NameOfUser and token is private and set only by
    /// GetEventResponseByJSON. Callers see read-only properties.
    /// </summary>
    public class EventDataInfo
    {
        string eventID;
        string eventName;
        string eventMsg;
        string eventDescription;
        bool isSharable;
        bool isRecommendable;
        string defaultRecommendMsg;
        bool isAuthRequired;
        string sessionid;
        public SubscriptionInfo subscriptions;
        string welcomeText;
        string logoImageUrl1;
        string logoImageUrl2;
        string token;
        /// <summary>
        /// Set to "Guest User" by the factory. It stays writable so callers can replace it.
        /// </summary>
        public string NameOfUser;

        private EventDataInfo()
        {


        }

        public string EventDescription
        {
            get { return eventDescription; }
        }
        public string EventMsg
        {
            get { return eventMsg; }
            private set { eventMsg = value; }
        }

        public string LogoImageUrl1
        {
            get { return logoImageUrl1; }
            private set { logoImageUrl1 = value; }
        }
        public string LogoImageUrl2
        {
            get { return logoImageUrl2; }
            private set { logoImageUrl2 = value; }
        }

        public bool IsSharable
        {
            get { return isSharable; }
        }

        public bool IsRecommendable
        {
            get { return isRecommendable; }
        }

        public bool IsAuthRequired
        {
            get { return isAuthRequired; }
        }

        public string DefaultRecommendMsg
        {
            get { return defaultRecommendMsg; }
        }
        public string Sessionid
        {
            get { return sessionid; }
        }
        /// <summary>
        /// The setter lets the token be filled in later for events where the factory did not read
        /// one.
        /// </summary>
        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        public string WelcomeText { get { return welcomeText; } }
        public string EventID
        {
            get
            {
                return eventID;
            }
        }

        public string EventName
        {
            get
            {
                return eventName;
            }
        }

        /// <summary>
        /// Catches every exception, not only a missing key. It logs the key and returns an empty
        /// string, so callers cannot tell a missing key from an empty value.
        /// </summary>
        static string tryGetValueOfJSON(JsonData jsonRespObj, string key)
        {
            string value = string.Empty;
            try
            {
                value = jsonRespObj[key].ToString();
            }
            catch
            {
                value = string.Empty;
                UnityEngine.Debug.Log("Key = " + key + " Not Found ");
            }
            return value;
        }

        /// <summary>
        /// Fields are read in the order below. A KeyNotFoundException stops at the missing key and
        /// returns the event partly filled. For example, with "isRecommendable" missing, the ID,
        /// name, message, description and isSharable are set, and the rest stay null or false.
        /// Other exceptions are not caught and propagate, such as the FormatException that
        /// Convert.ToBoolean throws for text other than "true" or "false".
        /// </summary>
        public static EventDataInfo GetEventResponseByJSON(string jsonData)
        {
            UnityEngine.Debug.Log("Adding Event :\n" + jsonData);
            JsonData jsonObj = JsonMapper.ToObject(jsonData);
            EventDataInfo eventData = new EventDataInfo();
            try
            {
                eventData.eventID = tryGetValueOfJSON(jsonObj, "eventid");
                // The default user name is set before the strict reads, so it survives a missing
                // key.
                eventData.NameOfUser = "Guest User";

                eventData.eventID = jsonObj["eventid"].ToString();
                eventData.eventName = jsonObj["eventname"].ToString();
                eventData.eventMsg = jsonObj["eventmessage"].ToString();
                eventData.eventDescription = jsonObj["eventdescription"].ToString();
                eventData.isSharable = System.Convert.ToBoolean(jsonObj["isShareable"].ToString());
                eventData.isRecommendable = System.Convert.ToBoolean(jsonObj["isRecommendable"].ToString());
                eventData.defaultRecommendMsg = jsonObj["defaultRecommendMsg"].ToString();
                eventData.isAuthRequired = System.Convert.ToBoolean(jsonObj["isAuthRequired"].ToString());
                eventData.sessionid = jsonObj["sessionid"].ToString();
                // The "subscription" object is parsed separately. A missing "canOpt" inside it
                // throws KeyNotFoundException, which the catch below handles, leaving
                // subscriptions and every later field unset.
                eventData.subscriptions = SubscriptionInfo.GetSubResponseByJSON(jsonObj["subscription"].ToJson());
                eventData.welcomeText = jsonObj["welcometext"].ToString();
                eventData.logoImageUrl1 = jsonObj["logopath1"].ToString();
                eventData.logoImageUrl2 = jsonObj["logopath2"].ToString();
                // The token is read only for events that need no authentication. For the others,
                // Token stays null until a caller sets it.
                if (!eventData.isAuthRequired)
                {
                    eventData.token = jsonObj["token"].ToString();
                }


            }
            catch (KeyNotFoundException exeption)
            {
                UnityEngine.Debug.Log("Key Not Found Exeption ::\n " + exeption.ToString());
            }
            return eventData;
        }

        public static EventDataInfo operator +(EventDataInfo info, ConfigFile config)
        {
            return info;
        }
        public static EventDataInfo operator +(EventDataInfo info, string configJson)
        {
            return info;
        }
    }


    public class SubscriptionInfo
    {
        bool canOpt;

        public SubscriptionInfo()
        {

        }

        public bool CanOpt
        {
            get { return canOpt; }
        }

        /// <summary>
        /// Needs a "canOpt" key holding a boolean or boolean-like text. Otherwise this method
        /// throws, because it has no catch of its own.
        /// </summary>
        public static SubscriptionInfo GetSubResponseByJSON(string jsonData)
        {
            JsonData jsonObj = JsonMapper.ToObject(jsonData);
            SubscriptionInfo subInfo = new SubscriptionInfo()
            {
                canOpt = System.Convert.ToBoolean(jsonObj["canOpt"].ToString()),
            };
            return subInfo;
        }

    }

    /// <summary>
    /// Holds one account's connection settings, exposed only through getters and filled only by
    /// GetConfigResponseByJSON.
    /// </summary>
    public class ConfigFile
    {
        string version;
        string secretKey;
        string accessKey;
        string accountUrl;
        string serverUrl;

        public ConfigFile()
        {

        }
        public string Version
        {
            get
            {
                return version;
            }
        }

        public string SecretKey
        {
            get
            {
                return secretKey;
            }

        }

        public string AccessKey
        {
            get
            {
                return accessKey;
            }
        }

        public string AccountUrl
        {
            get
            {
                return accountUrl;
            }

        }

        public string ServerUrl
        {
            get
            {
                return serverUrl;
            }

        }

        /// <summary>
        /// The keys are read in the order accounturl, accesskey, secretkey, serverurl, version. Any
        /// exception stops at the failing key and is swallowed. For example, with "secretkey"
        /// missing, accountUrl and accessKey are set while secretKey, serverUrl and version stay
        /// null. A ConfigFile is returned in every case where the JSON itself parses.
        /// </summary>
        public static ConfigFile GetConfigResponseByJSON(string jsonData)
        {
            // This parse is outside the try, so malformed JSON still throws to the caller.
            JsonData jsonObj = JsonMapper.ToObject(jsonData);
            ConfigFile config = new ConfigFile();
            try
            {
                config.accountUrl = jsonObj["accounturl"].ToString();
                config.accessKey = jsonObj["accesskey"].ToString();
                config.secretKey = jsonObj["secretkey"].ToString();
                config.serverUrl = jsonObj["serverurl"].ToString();
                config.version = jsonObj["version"].ToString();
            }
            catch (Exception e)
            {

            }
            return config;
        }

    }
}
