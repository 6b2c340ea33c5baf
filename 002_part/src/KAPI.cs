/*
 * Singleton component that asks the hosting web page's JavaScript API to start up, receives a
 * pipe-separated user record through the OnKongregateAPILoaded callback and shows the user name on
 * its TextMesh. SubmitScore forwards a score to the page as the "Time" statistic.
 */
using UnityEngine;

public class KAPI : MonoBehaviour {
	
	public static KAPI Instance;
 
	 private bool isKongregate = false;
     private int userId = 0;
     private TextMesh Name;
     private string username = "Guest";
     private string gameAuthToken = string.Empty;

	void Awake()
	{
		Instance = this;
		Name = GetComponent<TextMesh>();
		
		DontDestroyOnLoad(gameObject);

		if(!isKongregate)
		{
			// The page replies by messaging a GameObject named 'KAPI' and the method
			// OnKongregateAPILoaded, so both names must match these strings.
			Application.ExternalEval ("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KAPI', 'OnKongregateAPILoaded');};");		

		}
	}

     public void OnKongregateAPILoaded (string userInfoString) {
         isKongregate = true;
         // Expects at least three fields, as in "id|name|token"; fewer throw
         // IndexOutOfRangeException, and a non-numeric id leaves userId at 0.
         string[] userInfoParams = userInfoString.Split(new string[] { "|" }, System.StringSplitOptions.None);
         int.TryParse(userInfoParams[0], out userId);
         username = userInfoParams[1];
         gameAuthToken = userInfoParams[2];
 		// set the username chit
 		Name.text = username;
	}
	

	public void SubmitScore(int score)
	{
		Application.ExternalCall ("kongregate.stats.submit", "Time", score);
	}
	
	void Update () {
	}
}
