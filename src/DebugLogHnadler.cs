/*
 * Shows log text on screen through one GUIText that is found in Awake and kept in a static field,
 * so the static Log methods work only after Awake has run. Each frame, Update takes at most one
 * queued line from the LogData singleton and appends it. The arrow keys or a touch drag move the
 * text up and down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugLogHnadler : MonoBehaviour {
		
		static GUIText textGui;
		float timeer;
		
		public Queue<string> logQueue;
		
		// Use this for initialization
		void Awake () {
		textGui = GetComponent<GUIText>();

		Vector3 localSaclingfactor = transform.lossyScale;
		// Stretches the height by the aspect ratio; at 1280x720 the y scale is multiplied by about
		// 1.78.
		localSaclingfactor.y *=(Screen.width/(Screen.height*1.0f));
		transform.localScale = localSaclingfactor;
		}
		
		
		public static void Log(string val)
		{
			textGui.text +=val;
		}
		
		public static void Logln(string val)
		{
			textGui.text +="\n"+val;
		}
		public static void Log_Cl(string val){
				textGui.text=val;
		}
		// Update is called once per frame
		void Update () {
		string str = LogData.GetInstance ().GetLog ();
						if (str != null) {
								Logln (str);
						}
		timeer += Time.deltaTime/2;

		if(Input.GetKey(KeyCode.UpArrow)){
						transform.position += Vector3.up*Time.deltaTime;
				}
		if(Input.GetKey(KeyCode.DownArrow)){
			transform.position -= Vector3.up*Time.deltaTime;
		}
		if (Input.touchCount > 0) {
						Touch touch = Input.GetTouch(0);
						// The drag is divided by the screen height, so a full-height swipe moves
						// the text by one unit.
						transform.position += Vector3.up * touch.deltaPosition.y/ (1.0f * Screen.height);
				}
		}
}

public class LogData
{
		private Queue<string> logQueue;
		/// <summary>
		/// Created eagerly, so GetInstance never returns null and every caller shares one queue.
		/// </summary>
		private static LogData instance = new LogData();

		private LogData()
		{
				logQueue = new Queue<string>();
		}

		public static LogData GetInstance()
		{
				return instance;
		}

		public void EnqueueLog(string log)
		{
				logQueue.Enqueue(log);
		}

		public string GetLog()
		{
				// Returns null when the queue is empty; otherwise it removes and returns the
				// oldest line.
				if (logQueue.Count > 0)
						return logQueue.Dequeue();
				return null;
		}
}
