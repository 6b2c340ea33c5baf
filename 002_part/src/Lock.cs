/*
 * In Awake, compares the page URL with a list of allowed host substrings. On a match it loads the
 * Menu scene additively; otherwise it sends the browser elsewhere. The object persists across
 * scene loads.
 */
using UnityEngine;

public class Lock : MonoBehaviour 
{
	string[] validHosts = {"http://chat.kongregate.com", "uploads.ungrounded.net"};
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
		bool is_pirated = CheckForPirate();
		if(is_pirated) 
		{
			Application.ExternalEval("document.location='http://www.google.com';");
		}
		else
		{
			Application.LoadLevelAdditive("Menu");
		}
	}
	
	bool CheckForPirate()
	{
		for(int i = 0; i < validHosts.Length; ++i)
		{
			string host = Application.absoluteURL;
            if (host.Contains(validHosts[i]))
			{
				return false;
			}
		}
		
		return true;
	}
}
