// Does the engine's part: builds each scene the scripts load by name, as Unity's scene files would,
// and plays it from typed commands, one a line (call Type.Method [arg], key Escape, stick x y, look dx dy, run N).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public static class Program
{
	/// <summary>
	/// Adds T first and then each extra type, in order, to a new GameObject and returns the T; the
	/// cast is needed because AddComponent(Type) returns a plain Component.
	/// </summary>
	static T Make<T>(string name, params Type[] more) where T : Component
	{
		var go = new GameObject(name);
		var first = (T)go.AddComponent(typeof(T));
		foreach (var type in more)
			go.AddComponent(type);
		return first;
	}

	static GameObject Panel(string name) => Make<Image>(name).gameObject;

	/// <summary>
	/// Only registers builders by name, one delegate per scene plus a factory for the UISounds
	/// prefab, so the tests can call it again after clearing GameObject.all.
	/// </summary>
	public static void Setup()
	{
		Application.scenes["MainMenu"] = () =>
		{
			var menu = Make<MainMenu>("MainMenu", typeof(AudioSource));
			menu.audioSource = menu.GetComponent<AudioSource>();
			menu.newGameButton = Panel("NewGame");
			menu.continueButton = Panel("Continue");
			menu.soundButtonOn = Panel("SoundOn");
			menu.soundButtonOff = Panel("SoundOff");
			menu.musicButtonOn = Panel("MusicOn");
			menu.musicButtonOff = Panel("MusicOff");
		};
		Application.scenes["SelectLevel"] = () =>
		{
			var select = Make<SelectLevel>("SelectLevel");
			select.buttons = Enumerable.Range(0, 3).Select(i => Make<Button>("Level" + i, typeof(Image))).ToArray();
			select.texts = Enumerable.Range(0, 3).Select(i => Make<Text>("Text" + i)).ToArray();
		};
		Application.scenes["Loading"] = () =>
		{
			var loading = Make<Loading>("Loading");
			loading.loadingBar = Make<Image>("LoadingBar");
			loading.message = Make<Text>("Message");
			loading.button = Panel("TapButton");
			loading.button.SetActive(false);
			loading.waitTapIfEnd = true;
		};
		// Uses two-digit names, e.g. i = 3 gives "Level03"; every level shares the one Level
		// builder.
		for (int i = 0; i < LevelsManager.LEVEL_COUNT; i++)
			Application.scenes["Level" + i.ToString("D2")] = Level;
		Resources.prefabs["UISounds"] = () =>
		{
			var sounds = Make<UISounds>("UISounds", typeof(AudioSource));
			sounds.audioSource = sounds.GetComponent<AudioSource>();
			return sounds.gameObject;
		};
	}

	/// <summary>
	/// Builds a level: Game with its panels and buttons, a tank with movement, turret and aim
	/// scripts, a camera rig that follows it, an enemy box and two corner markers.
	/// </summary>
	static void Level()
	{
		var game = Make<Game>("Game", typeof(AudioSource));
		game.audioSource = game.GetComponent<AudioSource>();
		game.gameGUI = Panel("GamePanel");
		game.pauseGUI = Panel("PausePanel");
		game.winGUI = Panel("WinPanel");
		game.loseGUI = Panel("LosePanel");
		game.shootButton = Make<Button>("Shoot");
		game.addHealthButton = Make<Button>("AddHealth", typeof(Image), typeof(UITween));
		game.addHealthButtonTweener = game.addHealthButton.GetComponent<UITween>();
		// The tween drives the button's own Image; the 80 by 80 size set below is the size the
		// tests expect back after the tween is disabled.
		game.addHealthButtonTweener.sprites = new[] { game.addHealthButton.GetComponent<Image>() };
		game.addHealthButtonTweener.speed = 1;
		game.addHealthButton.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(80, 80);
		game.playerHealthBar = Make<Image>("HealthBar");
		game.aim = Make<Image>("Crosshair");

		var tank = Make<TankController>("Tank", typeof(TankUserControl), typeof(Turret), typeof(Aim));
		tank.GetComponent<TankUserControl>().joystick = Make<EasyJoystick>("Joystick");
		var turret = tank.GetComponent<Turret>();
		turret.turretTForm = new GameObject("TurretBody").transform;
		turret.turretTForm.parent = tank.transform;
		turret.turretTForm.localPosition = new Vector3(0, 1, 0);
		turret.turretTForm.localRotation = Quaternion.Euler(270, 0, 0);
		turret.gunTForm = new GameObject("Gun").transform;
		turret.gunTForm.parent = turret.turretTForm;
		turret.gunTForm.localPosition = new Vector3(0, -0.5f, 0.3f);
		turret.turretRotationSpeed = 60;
		turret.gunRotationSpeed = 20;
		// Both curves are keyed by turret angle from 0 to 360: the gun's lower limit is -5
		// everywhere, and its upper limit is 15 at 0 and 360 and 5 at 180.
		turret.minVerticalAngles = new AnimationCurve(new Keyframe(0, -5), new Keyframe(360, -5));
		turret.maxVerticalAngles = new AnimationCurve(new Keyframe(0, 15), new Keyframe(180, 5), new Keyframe(360, 15));
		var aim = tank.GetComponent<Aim>();
		aim.enemyLayer = 8;
		// 1 | 1 << 8 = 1 + 256 = 257, which selects layer 0 and layer 8, the layer the Enemy box
		// is put on.
		aim.layerMask = 1 | 1 << 8;

		var cam = Make<Camera>("MainCamera", typeof(TankCam));
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 3, -8);
		var rig = cam.GetComponent<TankCam>();
		rig.cam = cam;
		rig.target = tank.transform;
		rig.tiltAngle = 5;

		var enemy = Make<BoxCollider>("Enemy");
		enemy.gameObject.layer = 8;
		enemy.transform.position = new Vector3(15, 1.5f, 30);
		enemy.size = new Vector3(4, 3, 4);
		Make<bord>("CornerLeft").type = 1;
		Make<bord>("CornerRight").type = 2;
	}

	// One command, then what the scene shows.
	public static void Do(string line)
	{
		// A blank line yields no words, so FirstOrDefault gives null and no frame runs.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Action press = null;
		int frames = 1;
		switch (words.FirstOrDefault())
		{
			case null: return;
			case "call": press = Call((words.ElementAtOrDefault(1) ?? "").Split('.'), words.Skip(2).ToArray()); break;
			case "key": Input.keys.Add(Enum.Parse<KeyCode>(words[1])); break;
			// Deferred into the first frame, so the joystick that gets set is the one active at
			// that point.
			case "stick": press = () => Active<EasyJoystick>()?.JoystickTouch = new Vector2(float.Parse(words[1]), float.Parse(words[2])); break;
			case "look": Input.axes["Mouse X"] = float.Parse(words[1]); Input.axes["Mouse Y"] = float.Parse(words[2]); break;
			case "run": frames = int.Parse(words[1]); break;
			default: Console.WriteLine("unknown command: " + line); return;
		}
		// A call that failed to resolve has already printed its message, so no frame runs.
		if (press == null && words[0] == "call")
			return;
		// The increment clears press, so it runs only in the first frame; run 5 runs five frames
		// unless the game quits first.
		for (int i = 0; i < frames && !Application.quit; i++, press = null)
			Application.RunFrame(press);
		Print();
	}

	static Action Call(string[] name, string[] args)
	{
		// The type is matched by simple name in the game assembly and the method by name; surplus
		// arguments are ignored, and too few are reported.
		var type = typeof(Game).Assembly.GetTypes().FirstOrDefault(t => t.Name == name[0]);
		var method = name.Length > 1 ? type?.GetMethod(name[1]) : null;
		if (method == null || method.GetParameters().Length > args.Length)
		{
			Console.WriteLine((method == null ? "unknown: " : "missing arguments: ") + string.Join(".", name));
			return null;
		}
		// Each string is converted to its parameter's type, e.g. "True" for a bool parameter.
		var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
		return () =>
		{
			var target = Active(type);
			if (target == null)
				Console.WriteLine("no active " + type.Name);
			else
				method.Invoke(target, values);
		};
	}

	/// <summary>
	/// Takes the first match in GameObject.all order on an active object; a Behaviour must also be
	/// enabled, while other components need only the active object.
	/// </summary>
	public static Component Active(Type type) => GameObject.all.Where(g => g.activeSelf)
		.SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled));

	public static T Active<T>() where T : Component => (T)Active(typeof(T));

	/// <summary>
	/// Prints the scene name in brackets, then one line per active object indented by two spaces;
	/// the tests drop output lines with either prefix.
	/// </summary>
	static void Print()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (var go in GameObject.all.Where(g => g.activeSelf))
		{
			var text = "  " + go.name + " " + go.transform.position;
			foreach (var c in go.components)
			{
				if (c is Image image)
					text += " color=" + image.color + " fill=" + image.fillAmount + " size=" + image.rectTransform.sizeDelta;
				if (c is Text label)
					text += " text=\"" + label.text + "\"";
				if (c is Behaviour b && !b.enabled)
					text += " " + c.GetType().Name + ".enabled=False";
				if (c.GetType().Assembly == typeof(Game).Assembly)
					foreach (var f in c.GetType().GetFields().Where(f => f.DeclaringType == c.GetType() && (f.FieldType.IsPrimitive || f.FieldType.IsEnum)))
						text += " " + f.Name + "=" + f.GetValue(c);
			}
			Console.WriteLine(text);
		}
	}

	static void Main()
	{
		// Scenes must be registered before the first load, and one frame runs before any command
		// so the first printout shows the loaded menu.
		Setup();
		Application.LoadLevel("MainMenu");
		Application.RunFrame();
		Print();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Do(line);
	}
}
