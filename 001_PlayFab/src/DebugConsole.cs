/*
 * Captures every Unity log message through Application.RegisterLogCallback and shows it in a
 * draggable IMGUI console window, next to buttons that spawn an FPS counter and trigger a win in a
 * running match. Start keeps only the first instance alive across scene loads and destroys later
 * copies. OnEnable and OnDisable register and clear the callback for that kept instance only, and
 * Update flips visibility on the toggle key. OnGUI draws nothing unless PlayFabManager is active
 * and its userData has a "debugMenu" entry whose value is "true".
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugConsole : MonoBehaviour
{
	private const int margin = 20;
	
	static DebugConsole Instance;
	
	/// <summary>
	/// Covers all five LogType values, so the lookup in ConsoleWindow always finds a key.
	/// </summary>
	static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>()
	{
		{ LogType.Assert, Color.white },
		{ LogType.Error, Color.red },
		{ LogType.Exception, Color.red },
		{ LogType.Log, Color.white },
		{ LogType.Warning, Color.yellow },
	};
	
	struct Log
	{
		public string message;
		public string stackTrace;
		public LogType type;
	}
	
	Vector2 scrollPosition;
	List<Log> logs = new List<Log>();
	/// <summary>
	/// Sized from the screen when the component is created, e.g. a 1920x1080 screen gives a
	/// 1880x988 window at (20, 72).
	/// </summary>
	Rect windowRect = new Rect(margin, 72, Screen.width - (margin * 2), Screen.height - 60 - 32);
	/// <summary>
	/// Far wider than any window, so the whole title strip works as a drag handle.
	/// </summary>
	Rect titleBarRect = new Rect(0, 0, 10000, 20);
	GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
	GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");

	public KeyCode toggleKey = KeyCode.BackQuote;
	public GameObject fpsCounterReference;
	public GameObject fpsCounterPrefab;

	bool show;
	bool collapse;

    void Start () 
	{
		if( DebugConsole.Instance != null )
		{
			GameObject.Destroy( this.gameObject );
		}
		else
		{
			DebugConsole.Instance = this;
			GameObject.DontDestroyOnLoad( this );
		}
	}

	void OnEnable()
	{
		// Unity keeps a single log handler: a copy that Start destroys leaves the kept console's.
		if (DebugConsole.Instance != null && DebugConsole.Instance != this)
			return;
		Application.RegisterLogCallback(HandleLog);
	}
	
	/// <summary>
	/// Only the kept instance clears the callback, so destroying a duplicate leaves the active
	/// console's handler in place.
	/// </summary>
	void OnDisable()
	{
		if (DebugConsole.Instance != this)
			return;
		
		Application.RegisterLogCallback(null);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(toggleKey))
		{
			show = !show;
		}

	}
	
	void OnGUI()
	{

		if (PlayFabManager.Instance == null) return;
		if (!PlayFabManager.Instance.isActive) return;
		if (PlayFabManager.Instance.userData == null) return;
		if (PlayFabManager.Instance.userData.ContainsKey("debugMenu") == false || PlayFabManager.Instance.userData["debugMenu"].Value != "true") return;


		// Toggle button
		if (!show && GUI.Button(new Rect(margin, margin, 200, 32), "Debug"))
		{
			show = true;
		}

		// Main window
		if (show)
		{
			windowRect = GUILayout.Window(123456, windowRect, ConsoleWindow, "Console");
			
			if (GUI.Button(new Rect(margin, margin, 200, 32), "Close"))
			{
				show = false;
			}
            
            // The first press instantiates the counter under this object so it persists with the
            // console; the next press destroys it.
            if (GUI.Button(new Rect(margin+220, margin, 100, 32), "FPS"))
                {
                    if (fpsCounterReference == null){
                        fpsCounterReference = Instantiate(fpsCounterPrefab);
                        fpsCounterReference.transform.SetParent(this.transform);
                    }
                    else{
                        Destroy(fpsCounterReference);
                    }
                }


            // Calls rightSS.BeAttacked(500) when a match is running; otherwise it only logs a
            // message.
            if (GUI.Button(new Rect(margin + 360, margin, 100, 32), "WIN"))
            {
                if (GameManager.Instance != null && GameManager.Instance.rightSS != null)
                    GameManager.Instance.rightSS.BeAttacked(500);
                else
                    Debug.Log("Devi essere in partita per vincere");
            }


       }
    }
	
	void ConsoleWindow(int windowID)
	{
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		// Iterate through the recorded logs.
		for (int i = 0; i < logs.Count; i++)
		{
			var log = logs[i];
			
			// Combine identical messages if collapse option is chosen.
			if (collapse)
			{
				// Only consecutive repeats are hidden, so messages A, A, B, A show as A, B, A.
				var messageSameAsPrevious = i > 0 && log.message == logs[i - 1].message;
				
				if (messageSameAsPrevious)
				{
					continue;
				}
			}
			
			GUI.contentColor = logTypeColors[log.type];
			GUILayout.Label(log.message);
		}
		
		GUILayout.EndScrollView();
		
		// Reset so the buttons below are not tinted with the last log's color.
		GUI.contentColor = Color.white;
		
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button(clearLabel))
		{
			logs.Clear();
		}
		
		collapse = GUILayout.Toggle(collapse, collapseLabel, GUILayout.ExpandWidth(false));
		
		GUILayout.EndHorizontal();
		
		GUI.DragWindow(titleBarRect);
	}

	/// <summary>
	/// Each message is appended, and the list shrinks only when Clear is pressed.
	/// </summary>
	void HandleLog(string message, string stackTrace, LogType type)
	{
		logs.Add(new Log()
		{
			message = message,
			stackTrace = stackTrace,
			type = type,
		});
	}
}
