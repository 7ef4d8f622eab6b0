/*
 * Drives the game from lines of text. The constructor resets the Runtime options and applies the
 * command-line flags. It then makes the data and Documents folders and walks up from the base
 * directory to the folder holding Game.csproj, so it can point resourcesRoot at src/Resources.
 * Finally it registers the scenes and loads Boot. Execute splits a line on spaces and tabs and
 * runs one command, returning its output lines; an exception becomes an "error" line instead of
 * being thrown. The click, tap, swipe and key commands set GUI or Input state, step Runtime frames
 * and end with the State line. The look command lists GUI records, GUIText and GUITexture objects,
 * game details and the list rows on screen, then takes the Runtime records; quit sends
 * OnApplicationQuit to each scene object and sets Done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The player: sets the engine stand-in's options from the command line, builds the scenes, boots,
/// then runs commands (one a line) and returns what each shows. Tests can drive it in-process.
/// </summary>
public class Session
{
	public bool Done;
	
	public Session(string[] args)
	{
		Runtime.platform = RuntimePlatform.WindowsPlayer;
		Runtime.screenWidth = 640;
		Runtime.screenHeight = 960;
		Runtime.offline = false;
		Runtime.webRoot = null;
		Runtime.prefsFile = null;
		Runtime.seed = 0;
		string data = null;
		for(int i = 0; i < args.Length; i++)
		{
			switch(args[i])
			{
				case "--platform": Runtime.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true); break;
				case "--screen": string[] size = args[++i].Split('x'); Runtime.screenWidth = int.Parse(size[0]); Runtime.screenHeight = int.Parse(size[1]); break;
				case "--data": data = Path.GetFullPath(args[++i]); Runtime.prefsFile = Path.Combine(data, "PlayerPrefs.txt"); break;
				case "--web": Runtime.webRoot = Path.GetFullPath(args[++i]); break;
				case "--offline": Runtime.offline = true; break;
				case "--seed": Runtime.seed = int.Parse(args[++i]); break;
				default: throw new ArgumentException("unknown option " + args[i] + "; options: --platform NAME --screen WxH --data DIR --web DIR --offline --seed N");
			}
		}
		// Without --data the run keeps its files in a fresh folder and its PlayerPrefs in memory.
		data = data ?? Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
		// A desktop player keeps its downloads in DATA/CachedAssetBundles beside DATA/Data. On a phone
		// the data folder is inside the app bundle and the downloads go to the Documents folder beside
		// the bundle: DATA/Player.app/Data and DATA/Documents.
		bool phone = Runtime.platform == RuntimePlatform.IPhonePlayer || Runtime.platform == RuntimePlatform.Android;
		Runtime.dataPath = phone ? Path.Combine(data, "Player.app", "Data") : Path.Combine(data, "Data");
		Directory.CreateDirectory(Runtime.dataPath);
		Directory.CreateDirectory(AssetBundleManager.GetDocumentsPath());
		string root = AppContext.BaseDirectory;
		while(root != null && !File.Exists(Path.Combine(root, "Game.csproj")))
		{
			root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		}
		Runtime.resourcesRoot = Path.Combine(root ?? ".", "src", "Resources");
		Scenes.Register();
		Runtime.Reset();
		Runtime.LoadScene("Boot");
	}
	
	public string Execute(string line)
	{
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		StringBuilder o = new StringBuilder();
		if(w.Length == 0)
		{
			return string.Empty;
		}
		try
		{
			switch(w[0])
			{
				case "run": Runtime.Run(Arg(w, 1, 1f)); o.AppendLine(State()); break;
				case "look": Look(o); break;
				case "click": Click(w[1], o); break;
				case "tap": Tap(w.Length > 2 ? new Vector2(F(w[1]), F(w[2])) : Center(w[1]), o); break;
				case "swipe": Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), Arg(w, 5, 0.2f), o); break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
					Input.SetKey(key, true);
					Runtime.Run(Arg(w, 2, Runtime.frameTime));
					Input.SetKey(key, false);
					Runtime.Step();
					o.AppendLine(State());
					break;
				case "tilt": Input.SetAcceleration(new Vector3(F(w[1]), F(w[2]), 0f)); o.AppendLine("acceleration " + w[1] + " " + w[2]); break;
				case "state": o.AppendLine(State()); break;
				case "prefs":
					List<string> keys = new List<string>(PlayerPrefs.All.Keys);
					keys.Sort(StringComparer.Ordinal);
					foreach(string k in keys)
					{
						o.AppendLine("pref " + k + " = " + PlayerPrefs.All[k]);
					}
					break;
				case "quit":
					foreach(GameObject go in Runtime.SceneObjects)
					{
						go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
					}
					o.AppendLine("sent OnApplicationQuit");
					Records(o);
					Done = true;
					break;
				default: o.AppendLine("unknown command " + w[0] + "; commands: run [S], look, click NAME[#N], tap X Y, tap NAME[#N], swipe X1 Y1 X2 Y2 [S], key NAME [S], tilt X Y, state, prefs, quit"); break;
			}
		}
		catch(Exception e)
		{
			o.AppendLine("error " + e.GetType().Name + ": " + e.Message);
		}
		return o.ToString();
	}
	
	// Score, multiplier, this game's tickets, tickets, high score, games played, balls left.
	public static string State()
	{
		string s = "state " + GameStateManager.GetGameState() + " time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) +
			" score " + ScoreManager.GetScore() + " multiplier " + ScoreManager.GetMultiplier() + " gameTickets " + ScoreManager.GetCurrentGameTickets() +
			" tickets " + ScoreManager.GetTickets() + " highScore " + ScoreManager.GetHighScore() + " gamesPlayed " + ScoreManager.GetGamesPlayed();
		GameObject ballManager = GameObject.Find("BallManager");
		if(ballManager != null && GameObject.Find("Game") != null)
		{
			s += " ballsLeft " + ((BallManager)ballManager.GetComponent(typeof(BallManager))).GetNumBallsLeft();
		}
		return s;
	}
	
	void Look(StringBuilder o)
	{
		o.AppendLine(State());
		List<string> drawn = new List<string>();
		foreach(GUIRecord r in GUI.records)
		{
			if(r.kind == "DrawTexture")
			{
				drawn.Add(r.content);
				continue;
			}
			bool defaultStyle = string.IsNullOrEmpty(r.style) || r.style == "button" || r.style == "label" || r.style == "toggle" || r.style == "box";
			string name = r.kind == "Label" ? "\"" + r.content + "\"" : defaultStyle && r.content != string.Empty ? r.content : r.style;
			o.AppendLine(r.kind.ToLowerInvariant() + " " + name + (r.value != null ? " " + r.value : string.Empty) + (r.enabled ? string.Empty : " disabled") + " " + Text(r.rect));
		}
		if(drawn.Count > 0)
		{
			o.AppendLine("drawn " + string.Join(" ", drawn));
		}
		foreach(GameObject go in Runtime.SceneObjects)
		{
			if(!go.active)
			{
				continue;
			}
			GUIText guiText = go.guiText;
			if(guiText != null && guiText.enabled && guiText.text != string.Empty)
			{
				o.AppendLine("text " + go.name + " \"" + guiText.text + "\"");
			}
			GUITexture guiTexture = go.guiTexture;
			if(guiTexture != null && guiTexture.enabled)
			{
				o.AppendLine("guitexture " + go.name + " " + Text(guiTexture.screenRect) + " " + (guiTexture.texture != null ? guiTexture.texture.name : "none") + " " + guiTexture.color);
			}
		}
		GameObject game = GameObject.Find("Game");
		if(game != null)
		{
			MainGame mainGame = (MainGame)game.GetComponent(typeof(MainGame));
			o.AppendLine("table " + mainGame.tableMaterial.mainTexture.name + " ball " + mainGame.ballMaterial.mainTexture.name +
				" timeScale " + Time.timeScale.ToString("0.00", CultureInfo.InvariantCulture) +
				" roll " + GameObject.Find("Zoom").transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture));
			Game(o);
		}
		Camera camera = Camera.main;
		foreach(string list in Scenes.Lists)
		{
			List<GameObject> rows = Rows(list);
			for(int i = 0; i < rows.Count; i++)
			{
				Vector3 p = camera.WorldToScreenPoint(rows[i].transform.position);
				if(!rows[i].active || p.y < 0 || p.y > Screen.height)
				{
					continue;
				}
				Transform t = rows[i].transform;
				Texture thumbnail = t.Find("Thumbnail").renderer.material.mainTexture;
				o.AppendLine("row " + list + "#" + i + " \"" + ((TextMesh)t.Find("Title").GetComponent(typeof(TextMesh))).text + "\" \"" +
					((TextMesh)t.Find("Price").GetComponent(typeof(TextMesh))).text + "\"" + (thumbnail != null ? " " + thumbnail.name : string.Empty) +
					(t.Find("Lock").renderer.enabled ? " locked" : string.Empty) + (t.Find("Selected").renderer.enabled ? " selected" : string.Empty) + " at " + (int)p.x + "," + (int)p.y);
			}
		}
		Records(o);
	}
	
	// Balls in play, the bonus icons on the holes, and the bonus texts showing.
	static void Game(StringBuilder o)
	{
		foreach(GameObject go in Runtime.SceneObjects)
		{
			Ball ball = (Ball)go.GetComponent(typeof(Ball));
			if(ball != null && ball.IsActive())
			{
				o.AppendLine("ball " + go.transform.position + " speed " + go.rigidbody.velocity.magnitude.ToString("0.00", CultureInfo.InvariantCulture) +
					" toward " + go.rigidbody.velocity.normalized);
			}
			Renderer renderer = go.renderer;
			if(renderer == null || !renderer.enabled || !go.active)
			{
				continue;
			}
			Transform parent = go.transform.parent;
			if(parent != null && parent.gameObject.name == "bonus_icons3D")
			{
				o.AppendLine("icon " + go.name + " on hole " + Math.Round((Scenes.HoleX(0) - parent.parent.position.x) / (Scenes.HoleX(0) - Scenes.HoleX(1))));
			}
			PackedSprite sprite = (PackedSprite)go.GetComponent(typeof(PackedSprite));
			if(go.GetComponent(typeof(BonusHud)) != null)
			{
				o.AppendLine("hud " + (BonusHud.BONUS_ANIM)sprite.playingAnim);
			}
			else if(sprite != null)
			{
				o.AppendLine("hud " + go.name);
			}
		}
	}
	
	static void Records(StringBuilder o)
	{
		foreach(string r in Runtime.TakeRecords())
		{
			o.AppendLine("record " + r);
		}
	}
	
	// The rows of an active list, in the order they were made.
	static List<GameObject> Rows(string list)
	{
		List<GameObject> rows = new List<GameObject>();
		GameObject parent = GameObject.Find(list);
		if(parent != null)
		{
			foreach(GameObject go in Runtime.SceneObjects)
			{
				if(go.transform.parent == parent.transform && go.GetComponent(typeof(ListObject)) != null)
				{
					rows.Add(go);
				}
			}
		}
		return rows;
	}
	
	void Click(string arg, StringBuilder o)
	{
		int hash = arg.LastIndexOf('#');
		string name = hash > 0 ? arg.Substring(0, hash) : arg;
		GUI.QueueClick(name, hash > 0 ? int.Parse(arg.Substring(hash + 1)) : 0);
		Runtime.Step();
		o.AppendLine((GUI.clicked ? "clicked " : "no enabled button or toggle ") + arg);
		o.AppendLine(State());
	}
	
	// The centre on screen of a named object, or of row N of a list (NAME#N): a GUITexture's
	// rectangle, or the object's position through the main camera.
	static Vector2 Center(string arg)
	{
		int hash = arg.LastIndexOf('#');
		GameObject go = hash > 0 ? Rows(arg.Substring(0, hash))[int.Parse(arg.Substring(hash + 1))] : GameObject.Find(arg);
		if(go == null)
		{
			throw new ArgumentException("no active object " + arg);
		}
		if(go.guiTexture != null)
		{
			Rect r = go.guiTexture.screenRect;
			return new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
		}
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}
	
	void Tap(Vector2 p, StringBuilder o)
	{
		Press(p, TouchPhase.Began, true);
		Press(p, TouchPhase.Ended, false);
		o.AppendLine("tapped " + (int)p.x + "," + (int)p.y);
		o.AppendLine(State());
	}
	
	// Presses at a, moves to b over S seconds (one point a frame) and lets go there.
	void Swipe(Vector2 a, Vector2 b, float seconds, StringBuilder o)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / Runtime.frameTime));
		Press(a, TouchPhase.Began, true);
		for(int i = 1; i < frames; i++)
		{
			Press(a + (b - a) * ((float)i / frames), TouchPhase.Moved, true);
		}
		Press(b, TouchPhase.Ended, false);
		o.AppendLine("swiped " + (int)a.x + "," + (int)a.y + " to " + (int)b.x + "," + (int)b.y + " in " + (frames * Runtime.frameTime).ToString("0.00", CultureInfo.InvariantCulture) + "s");
		o.AppendLine(State());
	}
	
	// One frame of the mouse, and on a phone also finger 0, at p.
	static void Press(Vector2 p, TouchPhase phase, bool down)
	{
		Input.SetMouse(p, down);
		if(Runtime.platform == RuntimePlatform.IPhonePlayer || Runtime.platform == RuntimePlatform.Android)
		{
			Input.SetTouches(new Touch(0, phase, p));
		}
		Runtime.Step();
	}
	
	static float Arg(string[] w, int i, float otherwise)
	{
		return w.Length > i ? F(w[i]) : otherwise;
	}
	
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
	
	static string Text(Rect r)
	{
		return "(" + (int)r.x + "," + (int)r.y + "," + (int)r.width + "," + (int)r.height + ")";
	}
}
