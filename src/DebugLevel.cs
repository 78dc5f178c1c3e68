/*
 * Draws the main menu: a Start Game button, buttons for unlocked levels, and an optional debug
 * level list with a preferences reset. Unlocked levels persist in PlayerPrefs under UnlockedLevels
 * as one colon-separated string. UnlockLevel appends to that string, while Start reads it only
 * once, so the list shown is the one stored when the scene began.
 */
using UnityEngine;

public class DebugLevel : MonoBehaviour 
{
	public string firstLevelName = "TheApple";
    public bool showDebugMenu = true;
	public GUISkin skin;
    public GUISkin noTexButtonSkin;
	public string[] levelList;
	
	private GUIStyle _labelStyle;
	private GUIStyle _buttonStyle;
	private string[] _levelList;

	// Use this for initialization
	void Start () 
	{
		_labelStyle = skin.GetStyle( "Label" );
		_buttonStyle = skin.GetStyle( "Button" );
		
		string ll = PlayerPrefs.GetString("UnlockedLevels");
		if(string.Empty != ll)
		{
			_levelList = ParsePP(ll);	
		}
	}
	
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Splitting an empty string yields one empty entry, not an empty array.
	/// </summary>
	public static string[] ParsePP(string ll)
	{
		return ll.Split(new char[]{':'});	
	}
	
	/// <summary>
	/// Joins entries with colons and no trailing separator: {"TheApple", "Level2"} becomes
	/// "TheApple:Level2".
	/// </summary>
	public static string CompressList(string[] ll)
	{
		string s = string.Empty;
		for(int i = 0; i < ll.Length; i++)
		{
			s += ll[i];
			if(i+1 < ll.Length)
			{
				s += ":";
			}
		}
		return s;
	}
	
	/// <summary>
	/// Puts a space before each capital letter after the first character: "TheApple" becomes "The
	/// Apple".
	/// </summary>
	public static string DisplayString(string name)
	{
		if(name == string.Empty) { return string.Empty; }
		
		string newN = string.Empty + name[0];
		for( int i = 1; i < name.Length; i++)
		{
			if(name[i] >= 'A' && name[i] <= 'Z')
			{
				newN += ' ';	
			}
			newN += name[i];
		}
		
		return newN;
	}
	
	public static void UnlockLevel(string name)
	{
        if("default" == name)
        { return; }

        string ll = PlayerPrefs.GetString("UnlockedLevels");
        // On an empty store, ParsePP gives one empty entry, so a new name is still not found and
        // is stored alone. A name already present is never added twice.
        if(System.Array.IndexOf(ParsePP(ll), name) < 0)
		{
			if(string.Empty != ll)
			{
				ll = ll + ":" + name;
			}
			else
			{
				ll = name;
			}
			PlayerPrefs.SetString("UnlockedLevels",ll);
		}
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2 - 20,200,40),"Start Game",noTexButtonSkin.button))
		{
			Application.LoadLevel("Controls");
		}
	
		if(null != _levelList)
		{
			GUI.Label( new Rect(Screen.width - 250,50,200,90),"Levels", _labelStyle );
			int y = 150;
			// Unlocked levels are stacked 50 pixels apart from y 150, with labels spaced by
			// DisplayString but loading by stored name.
			for(int i = 0; i < _levelList.Length; i++ )
			{
				if(GUI.Button(new Rect(Screen.width - 250,y,200,40), DisplayString(_levelList[i]),noTexButtonSkin.button))
				{
					Application.LoadLevel(_levelList[i]);
				}
                y += 50;
			}
		}
		
        if (showDebugMenu)
        {
            // Level buttons
            int curButY = 150;
            for (int i = 0; i < levelList.Length; i++)
            {
                if (GUI.Button(new Rect(Screen.width - 450, curButY, 100, 40), levelList[i], _buttonStyle))
                {
                    Application.LoadLevel(levelList[i]);
                }
                curButY += 50;
            }

            if (GUI.Button(new Rect(0, 0, 60, 20), "Reset PP"))
            {
                // Clears every saved preference, the unlocked list included.
                PlayerPrefs.DeleteAll();
            }
        }
        
	}
}
