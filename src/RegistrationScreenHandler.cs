/*
 * Registration form on GUIScreen. As each field loses focus, it is checked and the result goes to
 * errorsList under a number: 1 email, 2 mobile, 3 city, 4 user id, 5 password, 6 confirmation.
 * errorText shows one message, chosen by CheckForOtherErrors when a field passes. OnButtonClicked
 * submits through RegistrationSCreenGUIHandler only when every field is non-empty and no error is
 * recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using AlnoTroUI;
using DranoLia;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class RegistrationScreenHandler : AlnoTroUI.GUIScreen {



	public RegistrationSCreenGUIHandler mainGUI;

	/// <summary>
	/// Built once in Start and reused for every email check.
	/// </summary>
	Regex validEmailregex;

	public InputField Nmae;
	public InputField EmailIdField;
	public InputField MobileNoField;
	public InputField CityField;
	public InputField UserIdField;
	public InputField PasswordField;
	public InputField ReenterPasswordField;
	public Text errorText;

	string password;
	string reenterpassword;
	string emailId;

	string mobileNo;
	string city;
	string userId;

	/// <summary>
	/// A key is present only while that field's most recent check failed. It is removed only when a
	/// later check of the same field passes.
	/// </summary>
	Dictionary<int,string> errorsList;
	/// <summary>
	/// The dictionary and regex are created before Init wires the buttons, so the click and focus
	/// handlers find both ready.
	/// </summary>
	void Start ()
	{
		errorsList = new Dictionary<int, string> ();
		validEmailregex = CreateValidEmailRegex ();
		Init ();
	}


	public override void OnButtonClicked (Button buttonClicked)
	{
		Debug.Log ("Button Clicked = " + buttonClicked.name);
		if (buttonClicked.name == "Submit_Button") {
			emailId = EmailIdField.text;
			mobileNo = MobileNoField.text;
			city = CityField.text;
			userId = UserIdField.text;
			password = PasswordField.text;
			reenterpassword = ReenterPasswordField.text;

			// Format checks come only from focus-lost events. This step checks that each field is
			// non-empty, that the confirmation still matches the password, which may have changed
			// after it, and that no recorded error remains. The values are reread here, so what
			// OnDataFieldsEntered stored is overwritten.
			if (!string.IsNullOrEmpty (emailId) && !string.IsNullOrEmpty (mobileNo) &&
				!string.IsNullOrEmpty (city) && !string.IsNullOrEmpty (userId) &&
				!string.IsNullOrEmpty (password) && !string.IsNullOrEmpty (reenterpassword)) 
			{
				OnDataFieldsEntered (ReenterPasswordField);
				// An error left in errorsList blocks submission even if its field was corrected
				// since, unless that field lost focus again and passed.
				if (errorsList.Count == 0) {
					Debug.Log ("All fields properly entered data is ready to submit");

					mainGUI.Submit (userId, city,mobileNo,emailId,userId,password);
				} else {
					Debug.Log ("Error in some fields");
				}
			} else {
				// errorsList is not changed here, so this message stays until a later focus-lost
				// check writes errorText.
				errorText.text = "All fields manditory";
			}


		}

		if (buttonClicked.name == "Cancel_Button") {
			mainGUI.Cancle ();
		}
	}

	/// <summary>
	/// Dispatches on the field's GameObject name and ignores any other name. In each branch a
	/// failure adds or overwrites that field's key and shows the message; the separate Count == 0
	/// and ContainsKey arms do the same thing. A success removes the key and lets
	/// CheckForOtherErrors choose the message.
	/// </summary>
	public void OnDataFieldsEntered (InputField inputField)
	{
		if (inputField.name == "EmailId") {
			Debug.Log ("On focus lost " + inputField.name);
			if (string.IsNullOrEmpty (inputField.text)) {
				if (errorsList.Count == 0) {
					errorsList.Add (1, "Email id required");
					errorText.text = errorsList [1];
				} else if (errorsList.ContainsKey (1)) {
					errorsList [1] = "Email id required";
					errorText.text = errorsList [1];
				} else {
					errorsList.Add (1, "Email id required");
					errorText.text = errorsList [1];
				}
			} else if (validEmailregex.IsMatch (inputField.text)) {
				// The value is stored only when no error at all is recorded; otherwise only this
				// field's key is removed.
				if (errorsList.Count == 0) {
					emailId = inputField.text;
					errorText.text = string.Empty;

				} else {

					if(errorsList.ContainsKey(1))
					{
						errorsList.Remove (1);
					}

					CheckForOtherErrors ();
				}

			} else {


				if (errorsList.Count == 0) {
					errorsList.Add (1, "Enter a valid Email id");
					errorText.text = errorsList [1];
				} else if (errorsList.ContainsKey (1)) {
					errorsList [1] = "Enter a valid Email id";
					errorText.text = errorsList [1];
				} else {
					errorsList.Add (1, "Enter a valid Email id");
					errorText.text = errorsList [1];
				}
			}


		} else if (inputField.name == "MobileNo") {
			Debug.Log ("On focus lost " + inputField.name);

			if (string.IsNullOrEmpty (inputField.text)) {
				if (errorsList.Count == 0) {
					errorsList.Add (2, "Mobile no required");
					errorText.text = errorsList [2];
				} else if (errorsList.ContainsKey (2)) {
					errorsList [2] = "Mobile no required";
					errorText.text = errorsList [2];
				} else {
					errorsList.Add (2, "Mobile no required");
					errorText.text = errorsList [2];
				}
			} else if (inputField.text.Length != inputField.characterLimit) {
				Debug.Log (inputField.text.Length + " " + inputField.characterLimit);
				if (errorsList.Count == 0) {
					errorsList.Add (2, "Enter a valid Mobile no");
					errorText.text = errorsList [2];
				} else if (errorsList.ContainsKey (2)) {
					errorsList [2] = "Enter a valid Mobile no";
					errorText.text = errorsList [2];
				} else {
					errorsList.Add (2, "Enter a valid Mobile no");
					errorText.text = errorsList [2];
				}
			}else  {
				if (errorsList.Count == 0) {
					mobileNo = inputField.text;
					errorText.text = string.Empty;
				} else {

					if(errorsList.ContainsKey(2))
					{
						errorsList.Remove (2);
					}
					CheckForOtherErrors ();
				}

			}

		} else if (inputField.name == "City") {
			Debug.Log ("On focus lost " + inputField.name);

			if (string.IsNullOrEmpty (inputField.text)) {
				if (errorsList.Count == 0) {
					errorsList.Add (3, "City required");
					errorText.text = errorsList [3];
				} else if (errorsList.ContainsKey (3)) {
					errorsList [3] = "City required";
					errorText.text = errorsList [3];
				} else {
					errorsList.Add (3, "City required");
					errorText.text = errorsList [3];
				}
			} else {
				if (errorsList.Count == 0) {
					city = inputField.text;
					errorText.text = string.Empty;
				} else {

					if(errorsList.ContainsKey(3))
					{
						errorsList.Remove (3);
					}
					CheckForOtherErrors ();
				}

			}
		} else if (inputField.name == "UserId") {
			Debug.Log ("On focus lost " + inputField.name);

			// Trim makes an all-whitespace id count as empty. Every failing case below clears the
			// field so the user types it again.
			if (string.IsNullOrEmpty (inputField.text.Trim())) {
				if (errorsList.Count == 0) {
					errorsList.Add (4, "UserId required");
					errorText.text = errorsList [4];
					inputField.text = string.Empty;
				} else if (errorsList.ContainsKey (4)) {
					errorsList [4] = "UserId required";
					errorText.text = errorsList [4];
					inputField.text = string.Empty;
				} else {
					errorsList.Add (4, "UserId required");
					errorText.text = errorsList [4];
					inputField.text = string.Empty;
				}
			} else {

				// \s matches whitespace anywhere, so "ab c" fails as well as a leading or trailing
				// space.
				Regex containsSpace = new Regex("\\s");

				if (containsSpace.IsMatch (inputField.text)) {
					if (errorsList.Count == 0) {
						errorsList.Add (4, "UserId contains space not allowed");
						errorText.text = errorsList [4];
						inputField.text = string.Empty;
					} else if (errorsList.ContainsKey (4)) {
						errorsList [4] = "UserId contains space not allowed";
						errorText.text = errorsList [4];
						inputField.text = string.Empty;
					} else {
						errorsList.Add (4, "UserId contains space not allowed");
						errorText.text = errorsList [4];
						inputField.text = string.Empty;
					}

				} else {
					if (errorsList.Count == 0) {
						userId = inputField.text;
						errorText.text = string.Empty;
					} else {

						if(errorsList.ContainsKey(4))
						{
							errorsList.Remove (4);
						}
						CheckForOtherErrors ();
					}

				}

			}
		} else if (inputField.name == "Password") {
			Debug.Log ("On focus lost " + inputField.name);
			// Stored before validation, because the ReEnterPassword branch compares against it.
			// When the entry is rejected, the field is cleared but password still holds the
			// rejected text.
			password = inputField.text;
			if (string.IsNullOrEmpty (inputField.text.Trim())) {
				if (errorsList.Count == 0) {
					errorsList.Add (5, "Password required");
					errorText.text = errorsList [5];
					inputField.text = string.Empty;
				} else if (errorsList.ContainsKey (5)) {
					errorsList [5] = "Password required";
					errorText.text = errorsList [5];
					inputField.text = string.Empty;
				} else {
					errorsList.Add (5, "Password required");
					errorText.text = errorsList [5];
					inputField.text = string.Empty;
				}
			} else {

				Regex containsSpace = new Regex("\\s");

				if (containsSpace.IsMatch (inputField.text)) {
					if (errorsList.Count == 0) {
						errorsList.Add (5, "Password contains space not allowed");
						errorText.text = errorsList [5];
						inputField.text = string.Empty;
					} else if (errorsList.ContainsKey (5)) {
						errorsList [5] = "Password contains space not allowed";
						errorText.text = errorsList [5];
						inputField.text = string.Empty;
					} else {
						errorsList.Add (5, "Password contains space not allowed");
						errorText.text = errorsList [5];
						inputField.text = string.Empty;
					}

				} else {
					if (errorsList.Count == 0) {
						password = inputField.text;
						errorText.text = string.Empty;
					} else {

						if(errorsList.ContainsKey(5))
						{
							errorsList.Remove (5);
						}
						CheckForOtherErrors ();
					}

				}
			}
		} else if (inputField.name == "ReEnterPassword") {
			Debug.Log ("On focus lost " + inputField.name);
			// When no password has been stored yet, password is null and Equals returns false, so
			// the confirmation records error 6.
			if (inputField.text.Equals(password)) {
				reenterpassword = inputField.text;
				if (errorsList.ContainsKey (6)) {
					errorsList.Remove (6);
					CheckForOtherErrors ();
				} else {
					CheckForOtherErrors ();
				}

			} else {


				if (errorsList.Count == 0) {
					errorsList.Add (6, "Password should match");
					errorText.text = errorsList [6];
				} else if (errorsList.ContainsKey (6)) {
					errorsList [6] = "Password should match";
					errorText.text = errorsList [6];
				} else {
					errorsList.Add (6, "Password should match");
					errorText.text = errorsList [6];
				}
			}
		}
	}

	/// <summary>
	/// Shows the lowest-numbered remaining error, so form order sets priority: if errors 2 and 5
	/// remain, the mobile message shows. With none left the text is cleared.
	/// </summary>
	private void CheckForOtherErrors()
	{
			if (errorsList.ContainsKey (1)) {
				errorText.text = errorsList [1];
			} else if (errorsList.ContainsKey (2)) {
				errorText.text = errorsList [2];
			} else if (errorsList.ContainsKey (3)) {
				errorText.text = errorsList [3];
			} else if (errorsList.ContainsKey (4)) {
				errorText.text = errorsList [4];
			} else if (errorsList.ContainsKey (5)) {
				errorText.text = errorsList [5];
			} else if (errorsList.ContainsKey (6)) {
				errorText.text = errorsList [6];
			} else {
				errorText.text = string.Empty;
			}
		
	}

	public Regex CreateValidEmailRegex() {

		var pattern = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|"
			+ @"([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)"
			+ @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";

		return new Regex(pattern, RegexOptions.IgnoreCase);


	}
}
