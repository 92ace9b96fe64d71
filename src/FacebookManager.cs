/*
 * Shares the game to Facebook. It initializes the SDK on Awake and stops game time while Facebook
 * hides Unity. Each public share action logs in first when needed. The login callback records
 * acceptance in PlayerPrefs and calls the same action again. That second call then posts either a
 * store link feed, or a screenshot upload followed by a feed linking to the uploaded photo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookManager : MonoBehaviour
{
	//placeholder for PlayerPref_key
	private static string PREFS_ACCEPT_KEY = "FbAccept";
	
	void Awake()
	{
		FB.Init(OnInitSuccess,OnHideUnity);
	}

	private void OnInitSuccess()
	{
		Debug.Log("FB init done.");
	}
	
	private void cbAutoLogin(FBResult result)
	{
		if(result.Error != null)
		{ 
			Debug.Log("Error while login to facebook." + result.Error);
		}
		else
		{
			Debug.Log("AutoLogin successful when user accept share on facebook.");
		}
	}
	
	//Prevent unity from peformace when focus switch to facebook
	void OnHideUnity(bool isShow)
	{
		// A timeScale of 0 halts time-based updates while Unity is hidden, and 1 restores normal
		// speed.
		if(isShow)
			Time.timeScale = 1;
		else
			Time.timeScale = 0;
	}
	
	#region link_to_google_play
	public void FBPostGooglePlayLink()
	{
		if(!FB.IsLoggedIn)
			FB.Login("email, publish_actions", cbLoginAndFeed); 
		else
		{
			string linkUrl = Constant.MARKET_LINK_HTTP;
			var cb = new FacebookDelegate(cbPostFeed);
			FB.Feed(toId: "",link: linkUrl,linkCaption: "Solitaire Cardgame",callback: cb);
		}
	}
	
	private void cbLoginAndFeed(FBResult result)
	{
		if(result.Error != null)
		{ 
			Debug.Log("Error while login to facebook." + result.Error);
		}
		else
		{
			Debug.Log("Login successful, recall feed link app"); 
			//Store 1 on preferences
			if(PlayerPrefs.GetInt(PREFS_ACCEPT_KEY) == 0)
				PlayerPrefs.SetInt(PREFS_ACCEPT_KEY, 1);
			//Feed
			FBPostGooglePlayLink();
		}
	}
	
	private void cbPostFeed(FBResult result)
	{
		if(result.Error != null)
		{ 
			Debug.Log("Error while feed:" + result.Error);
		}
		else
		{
			Debug.Log("Do feed to facebook successful");
		}
	}
	#endregion

	#region take_screenshot_and_share
	public void FBTakeScreenshotShare()
	{
		if(!FB.IsLoggedIn)
			FB.Login("email, publish_actions", cbLoginAndTakeScreenshot);
		else
		{
			StartCoroutine("ieTakeScreenshotAndShare");
		}
	}
	
	private void cbLoginAndTakeScreenshot(FBResult result)
	{
		if(result.Error != null)
		{ 
			Debug.Log("Error while login to facebook." + result.Error);
		}
		else
		{
			Debug.Log("Login successful, recall take screenshot function"); 
			//Store 1 on preferences
			if(PlayerPrefs.GetInt(PREFS_ACCEPT_KEY) == 0)
				PlayerPrefs.SetInt(PREFS_ACCEPT_KEY, 1);
			//TakeScreenShot And Share On Facebook
			FBTakeScreenshotShare();
		}
	}	
	
	/// <summary>
	/// Waiting for the end of the frame lets rendering finish, so ReadPixels copies the completed
	/// screen into the RGB24 texture.
	/// </summary>
	IEnumerator ieTakeScreenshotAndShare()
	{
		//Wait for camera take screen
		yield return new WaitForEndOfFrame();
		//
		Texture2D ss=new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		//Take Screenshot
		ss.ReadPixels( new Rect(0,0,Screen.width,Screen.height), 0, 0);
		ss.Apply();		
		//
		byte[] screenshot = ss.EncodeToPNG();
		// The texture is destroyed once its PNG bytes are taken, which releases it before the
		// upload.
		Destroy(ss);
		//
		var wwwForm = new WWWForm();
		wwwForm.AddField("no_story", "true");
		wwwForm.AddBinaryData("image", screenshot, "barcrawling.png");		
		FB.API("me/photos", HttpMethod.POST, cbPostPhoto, wwwForm);		
	}
	
	void cbPostPhoto(FBResult result)
	{
		if(result.Error != null)
		{ 
			Debug.Log("Error while post photo to facebook." + result.Error);
		}
		else
		{
			// The response is parsed as a JSON object. Its id field builds the photo link, which
			// is shared through FB.Feed with cbPostFeed as the callback.
			Dictionary<string, object> dict =
				Json.Deserialize(result.Text) as Dictionary<string, object>;	
			//
			string id = (string) dict["id"];
			string share_link = "https://www.facebook.com/photo.php?fbid="+id; 
			FB.Feed(toId: "",link: share_link,
				linkName: "SCREENSHOT",
				callback: cbPostFeed);
		}
	}	
	#endregion	

}
