/*
 * Draws an immediate-mode front end that sets human and AI player counts, AI difficulty and a few
 * camera options, then loads a chosen scene. Awake caches styles and labels, Start resets time and
 * the fade, and Update raises alphaFade toward 1. OnGUI lays everything out in a 1920 by 1200
 * virtual space. Player choices go straight into the shared PersistentState, and the camera
 * toggles go into the static Settings.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MenuScript : MonoBehaviour
{
	/// <summary>
	/// Each plus button clamps its own count and lowers the other, so humans plus AI stay within
	/// this cap.
	/// </summary>
	const int c_maxTotalPlayers = 4;	// NOTE: Incomplete features if value changed higher than 4.

	public GUISkin guiSkin;
	private GUIStyle titleStyle;
	private GUIStyle menuLabelStyle;
	private GUIStyle buttonStyle;

	private GUIContent grappleRacerText;
	private GUIContent loadingText;
	private GUIContent playersText;
	private GUIContent aiPlayersText;
	private GUIContent plusText;
	private GUIContent minusText;
	private GUIContent[] aiOptionTexts;
	private GUIContent trackText;
	private GUIContent quitText;
	
	private PersistentState persistentState;
	private float alphaFade;
	private bool isLoading;

	void Awake()
	{
		useGUILayout = false;
		// Styles are looked up once by name, so guiSkin must be assigned before Awake runs.
		titleStyle = guiSkin.FindStyle("Title");
		menuLabelStyle = guiSkin.FindStyle("MenuLabel");
		buttonStyle = guiSkin.FindStyle("button");
		
		grappleRacerText = new GUIContent("Grapple Racer");
		loadingText = new GUIContent("Loading...");
		playersText = new GUIContent("Players");
		aiPlayersText = new GUIContent("AI Players");
		plusText = new GUIContent("+");
		minusText = new GUIContent("-");
		aiOptionTexts = new GUIContent[] { new GUIContent("Easy"), new GUIContent("Medium"), new GUIContent("Hard") };
		trackText = new GUIContent("Track");
		quitText = new GUIContent("Quit");
	}

	void Start()
	{
		Time.timeScale = 1f;
		Time.maximumDeltaTime = 0.1f;
		persistentState = PersistentState.Get();
		// Starting at 0 fades the menu in during play; in edit mode it is drawn fully opaque at
		// once.
		alphaFade = Application.isPlaying ? 0.0f : 1.0f;
		isLoading = false;
	}
	
	void OnDestroy()
	{
		guiSkin = null;
		persistentState = null;
		// Forces a collection after releasing the references above.
		System.GC.Collect();
	}

	void Update()
	{
		// Fade In menus
		const float kMenuFadeTime = 0.5f;
		float delta = Time.deltaTime / kMenuFadeTime;
		// alphaFade rises by deltaTime/0.5 each frame, reaching full opacity about half a second
		// after start, then stays clamped at 1.
		alphaFade = Mathf.Min(1.0f, alphaFade + delta);
	}

	void OnGUI()
	{
		// Apply fade
		// Scale with screen resolution
		GUI.skin = guiSkin;
		// Scales the virtual layout to the real screen; at 960x600 every rect is halved.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
		    new Vector3(Screen.width / 1920.0f, Screen.height / 1200.0f, 1.0f));

		// Fade
		Color col = GUI.color;
		col.a = alphaFade;
		GUI.color = col;

		float x, y;
		
		// Title
		GUI.Label(new Rect(800.0f, 50.0f, 300.0f, 100.0f), grappleRacerText, titleStyle);

		// Draw loading screen if necessary.
		if (isLoading)
		{
			GUI.Label(new Rect(800.0f, 500.0f, 300.0f, 100.0f), loadingText, titleStyle);
			// Once a scene load has begun, only the title and the loading text are drawn.
			return;
		}
		
		// Players
		if (persistentState != null)
		{
	        GUI.Label(new Rect(400.0f, 200.0f, 300.0f, 100.0f), playersText, menuLabelStyle);
	        if (GUI.Button(new Rect(400.0f, 280.0f, 60.0f, 60.0f), minusText, buttonStyle))
			{
				// Cannot spawn 0 players
				int minAmt = persistentState.numAIPlayersToSpawn > 0 ? 0 : 1;
				// The floor is 1 only when there are no AI players, so the total cannot drop to
				// zero.
				persistentState.numPlayersToSpawn = Mathf.Max(minAmt, persistentState.numPlayersToSpawn - 1);
			}
	
	        GUI.Label(new Rect(400.0f, 250.0f, 300.0f, 100.0f), persistentState.numPlayersToSpawn.ToString(), menuLabelStyle);
			if (GUI.Button(new Rect(660.0f, 280.0f, 60.0f, 60.0f), plusText, buttonStyle))
			{
				// Can't spawn more than total
				persistentState.numPlayersToSpawn = Mathf.Min(c_maxTotalPlayers, persistentState.numPlayersToSpawn + 1);
				
				// Opposite should always match total
				int oppositeQuantity = (c_maxTotalPlayers - persistentState.numPlayersToSpawn);
				// With 2 humans and 2 AI, pressing plus gives 3 humans and cuts AI to min(1, 2) =
				// 1.
				persistentState.numAIPlayersToSpawn = System.Math.Min(oppositeQuantity, persistentState.numAIPlayersToSpawn);
			}
	
	        GUI.Label(new Rect(400.0f, 350.0f, 300.0f, 100.0f), aiPlayersText, menuLabelStyle);
			if (GUI.Button(new Rect(400.0f, 430.0f, 60.0f, 60.0f), minusText, buttonStyle))
			{
				// Cannot spawn 0 players
				int minAmt = persistentState.numPlayersToSpawn > 0 ? 0 : 1;
				// Mirrors the human rule: AI can reach 0 only while at least one human remains.
				persistentState.numAIPlayersToSpawn = Mathf.Max(minAmt, persistentState.numAIPlayersToSpawn - 1);
			}
			
	        GUI.Label(new Rect(400.0f, 400.0f, 300.0f, 100.0f), persistentState.numAIPlayersToSpawn.ToString(), menuLabelStyle);
			if (GUI.Button(new Rect(660.0f, 430.0f, 60.0f, 60.0f), plusText, buttonStyle))
			{
				// Can't spawn more than total
				persistentState.numAIPlayersToSpawn = Mathf.Min(c_maxTotalPlayers, persistentState.numAIPlayersToSpawn + 1);
				
				// Opposite should always match total
				int oppositeQuantity = (c_maxTotalPlayers - persistentState.numAIPlayersToSpawn);
				persistentState.numPlayersToSpawn = System.Math.Min(oppositeQuantity, persistentState.numPlayersToSpawn);
			}
			
			// AI Difficulty
			persistentState.aiDifficulty = (AIDifficulty)GUI.SelectionGrid( new Rect(400, 540, 300, 200.0f), (int)persistentState.aiDifficulty, aiOptionTexts, 1);
			
			// Settings
			const int settingsX = 400;
			const int settingsSpacingY = 80;
			const int settingsTopY = 820;
			
			// Each toggle is placed settingsSpacingY below the previous one.
			int settingsY = settingsTopY;
			
			// Dynamic Camera
			Settings.DynamicCamera = GUI.Toggle(new Rect(settingsX, settingsY, 300.0f, 100.0f), Settings.DynamicCamera, "Dynamic Camera");
			settingsY += settingsSpacingY;
			
			// Track AI
			Settings.DynamicCameraTrackAI = GUI.Toggle(new Rect(settingsX, settingsY, 300.0f, 100.0f), Settings.DynamicCameraTrackAI, "Track AI Players");
			settingsY += settingsSpacingY;
			
			// AI controlled humans
			persistentState.m_aiControlHumans = GUI.Toggle(new Rect(settingsX, settingsY, 300.0f, 100.0f), persistentState.m_aiControlHumans, "AI Control Humans");
			settingsY += settingsSpacingY;
		}
		
		// Entries are scene names passed to Application.LoadLevel; only the shown label has
		// underscores replaced by spaces.
		string[] trackNames = new string[]
		{
			"TitleScreen",
			
			"Track_Tutorial_1.3_Blockout",			// dQA
			"Track_1", 								// Road to Nowhere
			"Track_DJS_1",							// Green Hell - Reversed Montitor
			"Track_MAH_1",							// Mount Mayhem					
			"Track_MAH_2",							// Coastal Gaurd
			"Track_MAH_3",							// The Canopy
			"Track_MAH_4",							// Grapple Factory
			"Track_MJS_1",							// Demetrio Mines
			"Track_MJS_2",							// Valley of the Kings
			"Track_TJH_2_Blockout",					// Cathedral
			"Track_TJH_3",							// Hackett Bridge
			"Track_1_Blockout",						// Baker FIeld
			
		    "SoakTest",
		};
				
		x = 800.0f;
		y = 250.0f;
		
		int colCap = 5;
		float deltaX = 400.0f;
		float deltaY = 60.0f;
		
		float curX = x;
		float curY = y;
		int colCount = 0;
		for (int i = 0; i < trackNames.Length; ++i)
		{
			string name = trackNames[i];
			
			// Get readable name to display
			name = name.Replace('_', ' ');
			
			// Get text size, and add some extra space
			Vector2 textSize = buttonStyle.CalcSize(trackText);
		    // Every button is sized from the Track label plus padding, not from its own name, so
		    // all share one size. A click sets isLoading, and the next OnGUI shows only the
		    // loading text.
		    if (GUI.Button(new Rect(curX, curY, textSize.x + 200.0f, textSize.y + 30.0f), name, buttonStyle))
		    {
				isLoading = true;
				Application.LoadLevel(trackNames[i]);
		    }
			
			// Vertical flow
			curY += textSize.y + deltaY;
			
			// New column?
			colCount++;
			// The count must reach 6 to exceed colCap, so each column holds six buttons. The 15
			// entries fill columns of 6, 6 and 3, each 400 units further right.
			if (colCount > colCap)
			{
				curX += deltaX;
				curY = y;
				colCount = 0;
			}
		}
		
        if (GUI.Button(new Rect(800.0f, 1000.0f, 300.0f, 100.0f), quitText, buttonStyle))
        {
            Application.Quit();
        }
    }
}
