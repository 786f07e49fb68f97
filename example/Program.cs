// The engine's part, on the stand-in in stubs/: builds the title and battle scenes in code, as the engine
// would load them (plain boxes, no art), and plays the input lines read from standard input (README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the title and battle scenes in code and drives the Engine's frame loop. Main uses it with
/// input lines, and the tests call Battle, Play and State directly.
/// </summary>
public static class Program
{
	/// <summary>
	/// Each frame advances time by this much, so 30 frames are one second. The tests' gap bounds of
	/// 0.1 to 0.134 s are a tenth of a second plus at most one frame.
	/// </summary>
	public const float Step = 1 / 30f;//one frame

	public static void Main()
	{
		Engine.Reset();
		Title();
		Engine.Frame(Step);
		Console.WriteLine("title asks for " + Application.loadedLevelName);
		// Clears the scene, the saved ints and the level name that the title frame set. Without
		// this, loadedLevelName would stay non-null and the first input line would end the run.
		Engine.Reset();
		Battle();
		// Reads until end of input. Each line that runs frames prints the state, and the first
		// line during which a level load happens prints the saved outcome and ends the run.
		for (string line; (line = Console.ReadLine()) != null; )
		{
			// Blank or comment-only lines run nothing and print nothing.
			if (!Play(line))
				continue;
			if (Application.loadedLevelName == null)
			{
				Console.WriteLine(State());
				continue;
			}
			Console.WriteLine("loaded " + Application.loadedLevelName + ": titleStatus " + levelScreenTitleScript.titleStatus + ", bestscore " + PlayerPrefs.GetInt("bestscore")
				+ ", newRecordOn " + UILevelScreen.newRecordOn + ", biggestLevel " + PlayerPrefs.GetInt("biggestLevel"));
			return;
		}
	}

	public static void Title()
	{
		new GameObject("genericGameObject7_Menu_1_Logo_4").AddComponent<gameLoadMenuScript>();
	}

	public static void Battle()
	{
		// The camera keeps the identity rotation, so rays go along +z from z 0 and the nearest box
		// hit wins. A button at z 5 is therefore hit before the screen half at z 10 behind it:
		// pixel (50, 100) reaches buttonClimb at depth 4.5 before leftScreen at 9.5.
		GameObject camera = Make("Main Camera", new Vector3(-2000, 0, 0));//screen pixel (x, y) is at camera + (x, y, 0), 800x480
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// Prefabs are inactive, so Live skips them: they get no messages, no triggers and no Find
		// hits. The copies that Instantiate makes start active.
		GameObject hit = Prefab("beHit"), destroyEffect = Prefab("beDestroy"), wreck = Prefab("genericGameObject1_Tank_1_Low");
		wreck.AddComponent<fadeOut>();
		wreck.AddComponent<Animation>();

		// A 2x2x2 box around the player at y 0.5, which the enemy-bullet tests hit.
		GameObject player = Box("genericGameObject1_Tank_2_Down_3", new Vector3(0, 0.5f, 0), 2);
		player.tag = "playerTankDown";
		playerTank tank = player.AddComponent<playerTank>();
		tank.leftScreen = Box("leftScreen", new Vector3(-1800, 240, 10), 1, 400, 480);//left half
		tank.rightScreen = Box("rightScreen", new Vector3(-1400, 240, 10), 1, 400, 480);//right half
		tank.buttonClimb = Box("buttonClimb", new Vector3(-1950, 100, 5), 1, 60, 60);//x 20-80, y 70-130
		tank.buttonDescend = Box("buttonDescend", new Vector3(-1950, 30, 5), 1, 60, 60);//x 20-80, y 0-60
		tank.buttonLaser = Box("buttonLaser", new Vector3(-1250, 30, 5), 1, 60, 60);//x 720-780, y 0-60
		tank.tankUp = Make("genericGameObject1_Tank_2_Up_3", new Vector3(0, 1, 0));
		tank.tankUp.AddComponent<playerTankUpScript>();
		tank.apacheModel = Make("apacheModel", player.transform.position);
		tank.nativeApacheModel = Make("nativeApacheModel", player.transform.position);
		tank.nativeHelicopterModel = Make("nativeHelicopterModel", player.transform.position);
		tank.cameraRotation = Make("cameraRotation", Vector3.zero);
		tank.laserLine1 = Make("laserLine1", Vector3.zero);
		tank.laserLine2 = Make("laserLine2", Vector3.zero);
		tank.laserLine1.active = tank.laserLine2.active = false;
		tank.laserCenter1 = Make("laserCenter1", Vector3.zero).transform;
		tank.laserCenter2 = Make("laserCenter2", Vector3.zero).transform;
		tank.firePovit = Make("firePovit", Vector3.zero);
		tank.firePovit2 = Make("firePovit2", Vector3.zero);
		tank.firePovit.AddComponent<Animation>();
		tank.firePovit2.AddComponent<Animation>();
		tank.soundFire = new AudioClip();
		tank.soundLaser = new AudioClip();
		// Each shot is a copy of this 0.5-unit box and carries its own playerBullet with the two
		// effect references set below.
		tank.bullet = Prefab("genericGameObject1_Bullet_1_Weapon_25_Shoot", 0.5f);
		playerBullet shot = tank.bullet.AddComponent<playerBullet>();
		shot.beHit = hit;
		// Player kills leave the fading, animated wreck, while enemy shots below use the plain
		// destroy effect.
		shot.beDestroy = wreck;
		Make("shadow", Vector3.zero).AddComponent<shadowMove>().apache = player.transform;//the model rides on the body
		Box("ground", new Vector3(0, -0.5f, 0), 1, 1000, 1, 1000);

		GameObject enemyShot = Prefab("genericGameObject1_Bullet_1_Weapon_25_Shoot", 0.5f);
		enemyBullet enemyShotScript = enemyShot.AddComponent<enemyBullet>();
		enemyShotScript.beHit = hit;
		enemyShotScript.beDestroy = destroyEffect;
		// Three enemies at x -10, 0 and 10, 20 units ahead on z. The middle one lies on the
		// player's starting forward line, which the burst tests shoot along.
		for (int i = -1; i <= 1; i++)
		{
			GameObject hull = Box("genericGameObject1_Tank_1_Low", new Vector3(10 * i, 0.5f, 20), 1, 3, 2, 3);
			hull.tag = "enemyTank";
			enemyTank enemy = hull.AddComponent<enemyTank>();
			enemy.enemyTankUp = Make("genericGameObject1_Tank_1_High", new Vector3(10 * i, 1.25f, 20));
			// All three enemies share one inactive bullet prefab.
			enemy.bullet = enemyShot;
			enemy.firePovit = Make("firePovit", Vector3.zero);
			enemy.firePovit.AddComponent<Animation>();
			enemy.soundFire = new AudioClip();
			Make("genericGameObject1_Tanket_1_High_of_2", enemy.enemyTankUp.transform.position).AddComponent<fireRotation>().fireTarget = player;
		}

		UI ui = Make("UI", Vector3.zero).AddComponent<UI>();
		// The win tests reach this total of kills to win the battle.
		ui.allEnemy = 3;
		Text("genericGameObject8_HpDisplay_2_Logo").AddComponent<hpDisplayScript>().Tank = player;
		Text("genericGameObject8_Text_1_Logo").AddComponent<scoreDisplayScript>();
		Text("genericGameObject8_Text_13_Logo").AddComponent<enemyLeftDisplayScript>().UI = ui;
		Text("genericGameObject8_LaserDisplay_2_Score").AddComponent<laserDisplayScript>();
		GameObject popup = Text("genericGameObject8_hpPlus");
		popup.GetComponent<exSpriteFont>().text = "+X";
		// The popup starts hidden, and State lists only enabled texts, so it stays out of the
		// output until it is shown.
		popup.GetComponent<exSpriteFont>().enabled = false;
		popup.AddComponent<hpPlus>();
	}

	//one input line, "N token ...": N frames; a token x,y,phase is a touch in each of them, any other a key down in the first
	public static bool Play(string line)
	{
		// Everything after '#' is dropped, so "30 260,240,moved # drag" gives the words 30 and
		// 260,240,moved.
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return false;
		// Tokens with a comma become touches, parsed with invariant culture. The phase is matched
		// ignoring case, so "began" gives TouchPhase.Began. A token without three parts, or with a
		// non-number, throws.
		Touch[] touches = words.Skip(1).Where(w => w.Contains(',')).Select(w => w.Split(',')).Select(p => new Touch
		{
			position = new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture)),
			phase = Enum.Parse<TouchPhase>(p[2], true),
		}).ToArray();
		string[] keys = words.Skip(1).Where(w => !w.Contains(',')).ToArray();
		// Runs up to N frames but stops once a level load has happened. A first word that is not a
		// number throws.
		for (int i = 0; i < int.Parse(words[0]) && Application.loadedLevelName == null; i++)
			Engine.Frame(Step, touches, i == 0 ? keys : new string[0]);
		return true;
	}

	public static string State()//the time, the HUD texts shown and the player's position
	{
		// Texts come in object creation order, so the HUD reads hp, score, enemies left and laser,
		// in the order Battle made them.
		var shown = UnityEngine.Object.FindObjectsOfType(typeof(exSpriteFont)).Cast<exSpriteFont>().Where(f => f.enabled).Select(f => f.text);
		GameObject player = GameObject.Find("genericGameObject1_Tank_2_Down_3");
		// Once the player is destroyed, Find returns null and the line prints "gone".
		return string.Format(CultureInfo.InvariantCulture, "t={0:F2} | {1} | player {2}", Time.time, string.Join(" | ", shown), player ? player.transform.position.ToString() : "gone");
	}

	static GameObject Make(string name, Vector3 position)
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		return g;
	}

	static GameObject Box(string name, Vector3 position, float scale, float x = 1, float y = 1, float z = 1)//with a box collider
	{
		GameObject g = Make(name, position);
		// Size is the three extents times scale: Box(name, p, 2) is 2x2x2, and Box(name, p, 1,
		// 400, 480) is 400x480x1.
		g.AddComponent<BoxCollider>().size = new Vector3(x, y, z) * scale;
		return g;
	}

	static GameObject Prefab(string name, float size = 0)//kept out of the running scene, copied by Instantiate
	{
		// A size above 0 adds a cube collider of that edge, which the bullets need in order to
		// hit.
		GameObject g = size > 0 ? Box(name, Vector3.zero, size) : Make(name, Vector3.zero);
		g.active = false;
		return g;
	}

	static GameObject Text(string name)
	{
		GameObject g = Make(name, Vector3.zero);
		g.AddComponent<exSpriteFont>();
		return g;
	}
}
