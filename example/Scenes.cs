// The scenes' contents, built and wired as the Unity scene files would hold them. Every sprite,
// texture and clip is a blank placeholder.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene is a builder method handed to Engine.AddScene. The shared assets those builders use
/// are made by MakeAssets, through Engine.MakeAssets, and kept in the static fields below.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Readonly, so Host.ResetStatics never reassigns it. Index i lines up with characterPrices[i],
	/// and the first name is the starter character in the store.
	/// </summary>
	public static readonly string[] characterNames = { "amazon", "viking", "ninja", "pirate", "robot", "wizard" };
	/// <summary>
	/// Parallel to characterNames: amazon and viking cost 0, wizard 800.
	/// </summary>
	static readonly int[] characterPrices = { 0, 0, 150, 300, 500, 800 };
	/// <summary>
	/// Gives scenes Level1 to Level18, at build indexes 6 to 23 after the six menu scenes.
	/// </summary>
	public const int levelCount = 18;

	/// <summary>
	/// These are not readonly, so each Start puts them back to the values recorded on the first
	/// Start, taken before Register ran.
	/// </summary>
	static PrefabManifest characters;
	static LevelManifest levels;
	static GameObject incognito, line, trigger, ball;
	static Material lineMaterial;

	/// <summary>Makes the assets and adds the scenes in build order.</summary>
	public static void Register()
	{
		// Registered ahead of the scenes because the builders read the fields MakeAssets fills.
		Engine.MakeAssets(MakeAssets);
		// Add order sets the build indexes: Boot 0, Map 1, Store 2, Win 3, LoseA 4, LoseB 5. That
		// is why levels start at 6.
		Engine.AddScene("Boot", BootScene);
		Engine.AddScene("Map", MapScene);
		Engine.AddScene("Store", StoreScene);
		Engine.AddScene("Win", WinScene);
		Engine.AddScene("LoseA", LoseAScene);
		Engine.AddScene("LoseB", LoseBScene);
		for (int i = 0; i < levelCount; i++)
		{
			// A for-loop variable is shared by all lambdas; without this copy every level builder
			// would see 18.
			int index = i;
			// These names must match Level.sceneName in MakeAssets.
			Engine.AddScene("Level" + (i + 1), () => LevelScene(index));
		}
	}

	static void MakeAssets()
	{
		// Trigger and state names match the CharacterState values, so AvatarCharacter's SetState
		// and SetStateImediately resolve. One controller is shared by every character.
		var avatar = Controller("Idle", "Idle", "Afraid", "Won", "Dying", "Drawning", "Dead");
		characters = ScriptableObject.CreateInstance<PrefabManifest>();
		characters.prefabs = new List<NamedPrefab>();
		for (int i = 0; i < characterNames.Length; i++)
		{
			// Parentless, so each prefab sits at a scene root.
			GameObject c = Node(characterNames[i], null);
			c.AddComponent<SpriteRenderer>().sprite = new Sprite(characterNames[i]);
			c.AddComponent<Animator>().runtimeAnimatorController = avatar;
			c.AddComponent<AvatarCharacter>();
			// Capitalises the first letter: "ninja" → "Ninja".
			string title = char.ToUpper(characterNames[i][0]) + characterNames[i].Substring(1);
			characters.prefabs.Add(new NamedPrefab { gameObject = c, title = title, price = new Price { value = characterPrices[i], in_game = true } });
		}

		levels = ScriptableObject.CreateInstance<LevelManifest>();
		// The build index of Level1.
		levels.minIndex = 6;
		levels.levelsPerCheckpointPerWorld = new List<int> { 2 };
		// For example, i = 4 gives "Level5", a checkpoint, at build index 10. Even i values make
		// Level1, Level3 and so on checkpoints.
		levels.allLevels = Enumerable.Range(0, levelCount).Select(i => new Level { sceneName = "Level" + (i + 1), isCheckpoint = i % 2 == 0, buildIndex = 6 + i }).ToList();

		incognito = Node("incognito", null);
		incognito.AddComponent<SpriteRenderer>().sprite = new Sprite("incognito");
		// The same material goes to the line prefab here and to every level's InputManager.
		lineMaterial = new Material { name = "line" };
		line = Node("line", null);
		line.AddComponent<LineRenderer>().sharedMaterial = lineMaterial;
		trigger = Node("trigger", null);
		trigger.AddComponent<PolygonCollider2D>();
		ball = Node("ball", null);
		ball.AddComponent<SpriteRenderer>().sprite = new Sprite("water");
		ball.AddComponent<Ball>();
	}

	// ---------------------------------------------------------------- Boot

	static void BootScene()
	{
		// One object carries the analytics, pop-up, transition and flow components. It is the
		// parent of the Boot canvas.
		GameObject root = Node("MasterFlow", null);
		root.AddComponent<AnalyticsManager>();
		PopUpManager pop = root.AddComponent<PopUpManager>();
		// Every enter state names an end event and a next state. enterBlack is followed by
		// exitBlack, so a black fade takes 0.3 + 0.3 = 0.6 s.
		var transition = Controller("idle");
		// Each trigger name maps to itself.
		transition.triggers = new[] { "enterCircle", "enterFlash", "enterBlack", "exitCircle", "exitFlash" }.ToDictionary(t => t, t => t);
		transition.states["enterCircle"] = new AnimatorState { length = 0.5f, next = "circleCovered", endEvent = "EnterCircleWipeEnded" };
		transition.states["enterFlash"] = new AnimatorState { length = 0.25f, next = "flashCovered", endEvent = "EnterFlashEnded" };
		transition.states["enterBlack"] = new AnimatorState { length = 0.3f, next = "exitBlack", endEvent = "EnterBlackEnded" };
		transition.states["exitBlack"] = new AnimatorState { length = 0.3f, next = "idle" };
		transition.states["exitCircle"] = new AnimatorState { length = 0.5f, next = "idle" };
		transition.states["exitFlash"] = new AnimatorState { length = 0.25f, next = "idle" };
		root.AddComponent<Animator>().runtimeAnimatorController = transition;
		MasterFlow flow = root.AddComponent<MasterFlow>();

		// These scene names must match those passed to Engine.AddScene in Register.
		flow.characters = characters;
		flow.levels = levels;
		flow.win = "Win";
		flow.loseA = "LoseA";
		flow.loseB = "LoseB";
		flow.store = "Store";
		flow.map = "Map";
		// The same blue as each level's InputManager.drawLineColor.
		flow.lineColor = new Color(0.2f, 0.4f, 1f);
		flow.levelOutlineColor = Color.white;
		flow.levelColors = new List<Color> { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.9f, 0.3f), new Color(0.3f, 0.3f, 0.9f), new Color(0.9f, 0.9f, 0.3f), new Color(0.9f, 0.3f, 0.9f) };
		flow.levelTextures = new List<Texture2D> { new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
		flow.boxSprites = new List<Sprite> { new Sprite("boxA"), new Sprite("boxB"), new Sprite("boxC") };
		// The seconds set each clip's sample count in Clip: the theme lasts 60 s.
		flow.music_theme = Clip("music_theme", 60);
		flow.success1 = Clip("success1", 1);
		flow.success2 = Clip("success2", 1);
		flow.success3 = Clip("success3", 1);
		flow.checkpoint1 = Clip("checkpoint1", 1.5f);
		flow.checkpoint2 = Clip("checkpoint2", 1.5f);
		flow.selectA = Clip("selectA", 0.3f);
		flow.selectB = Clip("selectB", 0.3f);
		flow.selectC = Clip("selectC", 0.3f);
		flow.selectD = Clip("selectD", 0.3f);
		flow.win1 = Clip("win1", 2);
		flow.waterEnter = Clip("waterEnter", 0.5f);
		flow.waterExit = Clip("waterExit", 1);
		flow.waterLoop = Clip("waterLoop", 3);
		flow.drawingLoop = Clip("drawingLoop", 2);
		flow.medals = new List<Sprite> { new Sprite("medalBronze"), new Sprite("medalSilver"), new Sprite("medalGold") };
		flow.enabledRevives = new Sprite("revives");
		flow.disabledRevives = new Sprite("revivesEmpty");

		GameObject canvas = Ui("Canvas", root.transform);
		flow.canvas = canvas.AddComponent<Canvas>();
		// The order shows in "look" as "drawing order 999". It places this canvas above canvases
		// with lower orders.
		flow.canvas.sortingOrder = 999;

		// Each pop-up panel is built, wired, then deactivated, and the whole PopUps group too.
		// None of them appear in "look", or can be clicked, until the game activates them.
		GameObject popUps = Ui("PopUps", canvas.transform);
		pop.popUpAnchor = popUps;
		pop.wrongButtonColor = new Color(0.5f, 0.5f, 0.5f);
		pop.wrongTextColor = Color.red;
		GameObject medal = Ui("MedalPanel", popUps.transform);
		var medalController = Controller("hidden", "1_4", "2_4", "3_4", "4_4");
		pop.medalPanel = medal.AddComponent<Animator>();
		pop.medalPanel.runtimeAnimatorController = medalController;
		// Four pieces spaced 36 apart: x = −54, −18, 18, 54.
		pop.medalImages = Enumerable.Range(1, 4).Select(i => Picture("MedalPiece" + i, medal.transform, null, -90 + i * 36, 0)).ToList();
		Press("CloseMedal", medal.transform, 0, -120, pop.CloseMedalPanel);
		medal.SetActive(false);
		GameObject checkpoint = Ui("CheckpointPopUp", popUps.transform);
		pop.popUpCheckpoint = checkpoint;
		pop.gainedAmountText = Label("GainedAmount", checkpoint.transform, string.Empty, 0, 40);
		Press("Next", checkpoint.transform, 0, -60, pop.NextLevel);
		Press("WatchVideoCheckpoint", checkpoint.transform, 0, -120, pop.WatchVideoCheckpoint);
		checkpoint.SetActive(false);
		GameObject lose = Ui("LosePopUp", popUps.transform);
		pop.popUpLose = lose;
		// Both pay buttons sit at the lose panel's centre. Their Images are kept on the pop-up
		// manager.
		Button revive = Press("PayRevive", lose.transform, 0, 0, pop.PayRevive);
		pop.payRevive = revive.GetComponent<Image>();
		pop.payReviveText = Label("PayReviveText", revive.transform, "-1", 0, 0);
		Button coins = Press("PayCoins", lose.transform, 0, 0, pop.PayCoins);
		pop.payCoins = coins.GetComponent<Image>();
		pop.payAmountText = Label("PayAmount", coins.transform, string.Empty, 0, 0);
		Press("WatchVideoLose", lose.transform, 0, -60, pop.WatchVideoLose);
		Press("QuitLose", lose.transform, 0, -120, pop.QuitLose);
		lose.SetActive(false);
		popUps.SetActive(false);

		// Not stored in any field; it just sits on the canvas.
		Picture("Wipe", canvas.transform, new Sprite("wipe"), 0, 0);

		GameObject hud = Ui("HUD", canvas.transform);
		flow.HUDAnchor = hud.transform;
		GameObject bar = Ui("ProgressBar", hud.transform, 0, 440);
		flow.progressBar = bar.AddComponent<ProgressBar>();
		flow.progressBar.completed = new Sprite("dotCompleted");
		flow.progressBar.uncompleted = new Sprite("dotUncompleted");
		// Five dots, Dot1 to Dot5, all at the bar's origin.
		flow.progressBar.levelsImgs = Enumerable.Range(1, 5).Select(i => Picture("Dot" + i, bar.transform, null, 0, 0)).ToList();
		flow.progressText = Label("ProgressText", hud.transform, string.Empty, 0, 410);
		flow.coinsLabel = Label("Coins", hud.transform, "000", 200, 440);
		Picture("CoinIcon", flow.coinsLabel.transform, new Sprite("coin"), 30, 0);
		// Sits on the same object as the coins Text, next to the icon 30 units to its right.
		CurrencyText currency = flow.coinsLabel.gameObject.AddComponent<CurrencyText>();
		currency.deltaPerCharacter_self = 6;
		currency.deltaPerCharacter_icon1 = 10;
		currency.deltaPerCharacter_icon10 = 40;
		flow.revivesLabel = Label("Revives", hud.transform, string.Empty, 200, 400);
		flow.reviveIcon = Picture("ReviveIcon", hud.transform, null, 230, 400);
		// ToStore and FromStore share a position and target; they differ only by the exit flag.
		flow.mapButton = Menu("MapButton", hud.transform, -220, 440, MasterFlow.MenuScene.Map, false);
		flow.toStoreButton = Menu("ToStoreButton", hud.transform, -220, 380, MasterFlow.MenuScene.Store, false);
		flow.fromStoreButton = Menu("FromStoreButton", hud.transform, -220, 380, MasterFlow.MenuScene.Store, true);
		// The four mode icons are children stacked at the button's centre.
		Button audio = Press("AudioModeButton", hud.transform, -220, 320, flow.ToggleAudioMode);
		flow.audioModeButton = audio.transform;
		flow.audioMode1 = Picture("AudioMode1", audio.transform, new Sprite("audioAll"), 0, 0).transform;
		flow.audioMode2 = Picture("AudioMode2", audio.transform, new Sprite("audioNoSFX"), 0, 0).transform;
		flow.audioMode3 = Picture("AudioMode3", audio.transform, new Sprite("audioNoMusic"), 0, 0).transform;
		flow.audioMode4 = Picture("AudioMode4", audio.transform, new Sprite("audioNone"), 0, 0).transform;
		flow.tipHUD = Label("Tip", hud.transform, string.Empty, 0, 300);
		flow.debugConsole = Label("DebugConsole", hud.transform, string.Empty, -200, -440);
	}

	static Transform Menu(string name, Transform parent, float x, float y, MasterFlow.MenuScene menu, bool exit)
	{
		// Unlike Press, no Image is added; the click goes to ButtonMenuSelector.ToMenu through
		// Wire.
		GameObject go = Ui(name, parent, x, y);
		ButtonMenuSelector selector = go.AddComponent<ButtonMenuSelector>();
		selector.toMenu = menu;
		selector.exit = exit;
		Wire(go, selector.ToMenu);
		return go.transform;
	}

	// ---------------------------------------------------------------- Map

	static void MapScene()
	{
		MainCamera("Main Camera", 5);
		GameObject root = Ui("Map", null);
		Map map = root.AddComponent<Map>();
		map.levelManifest = levels;
		map.lockedBig = new Sprite("lockedBig");
		map.lockedSmall = new Sprite("lockedSmall");
		map.playedBig = new Sprite("playedBig");
		map.playedSmall = new Sprite("playedSmall");
		map.background = Ui("Background", root.transform).AddComponent<RawImage>();
		// Slider and content are both 540 × 2200.
		map.slider = Area("Slider", root.transform, 2200);
		map.mapContent = Area("MapContent", root.transform, 2200);
		Transform content = map.mapContent;
		map.mapSpritesAnchor = Ui("MapSprites", content).transform as RectTransform;
		// The template hangs from the root, not the scrolling content.
		map.mapSpriteImageTemplate = Picture("MapSpriteTemplate", root.transform, null, 0, 0);
		map.mapSprites = new List<Map.MapSpriteGroup>
		{
			new Map.MapSpriteGroup { sprites = new List<Sprite> { new Sprite("forestA"), new Sprite("forestB") } },
			new Map.MapSpriteGroup { sprites = new List<Sprite> { new Sprite("desertA"), new Sprite("desertB") } }
		};

		GameObject anchor = Area("LevelAnchor", content, 2200).gameObject;
		map.levelAnchor = anchor.AddComponent<LineRendererBezier>();
		List<Transform> buttons = new List<Transform>();
		// Eighteen buttons, Lvl1 to Lvl18, all start at the anchor's origin.
		for (int i = 0; i < levelCount; i++)
		{
			GameObject level = Ui("Lvl" + (i + 1), anchor.transform);
			level.AddComponent<Image>();
			// `level` is declared inside the loop body, so each listener passes its own button.
			// Unlike Wire, LevelClick is the only listener.
			level.AddComponent<Button>().onClick.AddListener(() => map.LevelClick(level.transform));
			level.AddComponent<JuicedButton>();
			Label("Label", level.transform, string.Empty, 0, 0);
			buttons.Add(level.transform);
		}
		Transform handles = Ui("Handles", anchor.transform).transform;
		// Button i pairs with button i+1; the last pairs with itself through Mathf.Min. Handle y
		// values are −250 + 100i + 33 and + 66: i = 0 gives −217 and −184, i = 17 gives 1483 and
		// 1516. ToList creates every handle now, before Handles is deactivated.
		map.levelAnchor.levels = buttons.Select((b, i) => new LineRendererBezier.LevelButton(b, buttons[Mathf.Min(i + 1, levelCount - 1)], Ui("CtrlA" + (i + 1), handles, 0, -250 + i * 100 + 33).transform, Ui("CtrlB" + (i + 1), handles, 0, -250 + i * 100 + 66).transform)).ToList();
		handles.gameObject.SetActive(false);
		map.flag = Picture("Flag", content, new Sprite("flag"), 0, 0);
		map.playerPosition = Picture("Player", content, new Sprite("player"), 0, 0);

		// Kept on the map as downButton, with its arrow picture.
		Button down = Press("Recentre", root.transform, 220, -420, map.GoToLocation);
		map.downButton = down.gameObject;
		map.downButtonSprite = Picture("Arrow", down.transform, new Sprite("arrow"), 0, 0);
		map.medalButton = Press("MedalButton", root.transform, 220, 440, map.ToggleMedals).gameObject;
		map.medalPanel = Ui("MedalPanel", root.transform, 60, 300).transform as RectTransform;
		map.medalAnchorContentPanel = Ui("MedalContent", map.medalPanel).transform as RectTransform;
		map.medalText = Label("MedalText", map.medalAnchorContentPanel, string.Empty, 0, 0);
		map.medalAnchor = Ui("Medals", map.medalAnchorContentPanel).transform as RectTransform;
		// Three medal slots, all at the anchor's origin, with no sprite.
		for (int i = 1; i <= 3; i++) Picture("Medal" + i, map.medalAnchor, null, 0, 0);

		// The editor steps that lay the map out and fill its lists.
		map.levelAnchor.generateMap = true;
		map.levelAnchor.GenerateMap();
		map.prepareMap = true;
		map.PrepareMap();
		map.generateMapSprites = true;
		map.GenerateMapSprites();
		LineRenderer path = anchor.AddComponent<LineRenderer>();
		// Only the first 17 segments are taken, leaving out the last button, which pairs with
		// itself. Their points are concatenated into one path.
		List<Vector3> points = map.levelAnchor.levels.Take(levelCount - 1).SelectMany(l => l.GetPoints(Vector2.zero)).ToList();
		path.positionCount = points.Count;
		for (int i = 0; i < points.Count; i++) path.SetPosition(i, points[i]);
	}

	// ---------------------------------------------------------------- Store

	static void StoreScene()
	{
		// The carousel's first slot rests at x = 168: the camera centres it on the screen.
		MainCamera("Main Camera", 355.5f).transform.position = new Vector3(168, 0, -10);
		GameObject root = Ui("Store", null);
		Store store = root.AddComponent<Store>();
		store.background = Ui("Background", root.transform).AddComponent<RawImage>();
		// The store's scroll areas are 1200 tall.
		store.slider = Area("StoreSlider", root.transform, 1200);
		store.content = Area("StoreContent", root.transform, 1200);
		Transform content = store.content;

		RectTransform carouselSlider = Ui("CarouselSlider", content).transform as RectTransform;
		GameObject carousel = Ui("CarouselContent", content);
		StoreCharacters shop = Ui("Characters", carousel.transform).AddComponent<StoreCharacters>();
		shop.slider = carouselSlider;
		shop.contentRectTransform = carousel.transform as RectTransform;
		shop.characterManifest = characters;
		shop.incognitoPrefab = incognito;
		// The arrows sit at x = ±220; their Images are kept on StoreCharacters.
		shop.arrowLeft = Press("ArrowLeft", content, -220, 0, shop.ClickLeft).GetComponent<Image>();
		shop.arrowRight = Press("ArrowRight", content, 220, 0, shop.ClickRight).GetComponent<Image>();
		shop.priceText = Label("Price", content, string.Empty, 0, -200);
		shop.currencyImage = Picture("CurrencyIcon", shop.priceText.transform, new Sprite("coin"), 40, 0);
		shop.nameText = Label("Name", content, string.Empty, 0, 200);
		Press("Select", content, 0, -260, shop.SelectCharacter);
		// Wired through Wire without an Image; ButtonBackToLevel.OnClick is its handler.
		GameObject back = Ui("BackToLevel", content, 0, -400);
		Wire(back, back.AddComponent<ButtonBackToLevel>().OnClick);
		ButtonCharacterSelector starter = Ui("StarterCharacter", content, 0, -460).AddComponent<ButtonCharacterSelector>();
		// "amazon", whose title "Amazon" matches the one MakeAssets gives.
		starter.id = characterNames[0];
		starter.characterManifest = characters;
		starter.titleText = Label("StarterTitle", starter.transform, "Amazon", 0, 0);
		Wire(starter.gameObject, starter.OnClick);

		store.downButton = Press("ScrollDown", root.transform, 0, -420, store.ScrollToBottom).transform;
		store.bottomGradient = Picture("BottomGradient", root.transform, new Sprite("gradient"), 0, -440);
		store.topGradient = Picture("TopGradient", root.transform, new Sprite("gradient"), 0, 440);
	}

	// ---------------------------------------------------------------- Post-level screens

	static void WinScene()
	{
		// Size 6, where the other scenes use 5.
		Camera cam = MainCamera("Main Camera", 6);
		SFXWinScreen screen = Node("WinScreen", null).AddComponent<SFXWinScreen>();
		screen.cam = cam;
		screen.avatarAnchor = Node("AvatarAnchor", screen.transform, 0, -1).transform;
		screen.banzai = Node("Banzai", screen.transform).transform;
		// Eight rays start fully transparent, so "look" shows their colour.
		for (int i = 0; i < 8; i++) SpriteNode("Ray" + (i + 1), screen.banzai, "ray", 0, 0).color = new Color(1, 1, 1, 0);
		screen.banzaiColor = new Color(1, 0.9f, 0.4f, 0.6f);
		screen.black = Node("Black", screen.transform).transform;
		// The two overlays sit 3 units above and 3 below centre.
		screen.blackA = SpriteNode("BlackA", screen.black, "overlay", 0, 3);
		screen.blackB = SpriteNode("BlackB", screen.black, "overlay", 0, -3);
		screen.confetti = Node("Confetti", screen.transform).transform;
		for (int i = 0; i < 12; i++)
		{
			// Twelve pieces along y = −4, x from −2.5 in steps of 0.45, up to 2.45.
			SpriteRenderer piece = SpriteNode("Confetti" + (i + 1), screen.confetti, "confetti", -2.5f + i * 0.45f, -4);
			SFXConfettiWinScreen c = piece.gameObject.AddComponent<SFXConfettiWinScreen>();
			c.minHeight = 1;
			c.maxHeight = 4;
		}
	}

	static void LoseAScene()
	{
		Camera cam = MainCamera("Main Camera", 5);
		SFXLoseScreenA screen = Node("LoseScreen", null).AddComponent<SFXLoseScreenA>();
		screen.cam = cam;
		screen.avatarAnchor = Node("AvatarAnchor", screen.transform, 0, -1).transform;
	}

	static void LoseBScene()
	{
		MainCamera("Main Camera", 5);
		SFXLoseScreenB screen = Node("LoseScreen", null).AddComponent<SFXLoseScreenB>();
		// This screen gets no camera, and its anchor sits at 0 rather than −1.
		screen.avatarAnchor = Node("AvatarAnchor", screen.transform, 0, 0).transform;
	}

	// ---------------------------------------------------------------- Levels

	/// <summary>
	/// One layout for every level, mirrored on odd levels: the right nodes sit on one side, the
	/// wrong ones on the other with the avatar on their way to the drain. Every third level's zone
	/// is a polygon; levels hold zero to two boxes on the right nodes' way.
	/// </summary>
	static void LevelScene(int index)
	{
		// s is 1 for even indexes (Level1, Level3, ...) and −1 for odd ones, mirroring every x
		// below.
		float s = index % 2 == 0 ? 1 : -1;
		MainCamera("Main Camera", 5);

		InputZone zone = Node("Zone", null).AddComponent<InputZone>();
		zone.lineColor = new Color(0.6f, 0.6f, 0.6f);
		// index % 3 == 2 (Level3, Level6, ...) gives a five-corner zone; the rest get a triangle.
		Vector2[] corners = index % 3 == 2
			? new[] { new Vector2(-2.5f, -1), new Vector2(2.5f, -1), new Vector2(2.5f, 3), new Vector2(0, 4.5f), new Vector2(-2.5f, 3) }
			: new[] { new Vector2(-2.5f, -1), new Vector2(2.5f, -1), new Vector2(0, 4) };
		zone.controlPoints = corners.Select((c, i) => Node("Corner" + (i + 1), zone.transform, c.x, c.y).transform).ToList();

		LevelManager level = Node("Level", null).AddComponent<LevelManager>();
		// The drain is the point Ball moves toward.
		level.end = SpriteNode("Drain", level.transform, "drain", 0, -4).transform;
		// Level1 puts the avatar at (1, −1), Level2 at (−1, −1).
		level.avatarAnchor = Node("AvatarAnchor", level.transform, s, -1).transform;
		level.geometry = Node("Geometry", level.transform).AddComponent<LevelGeometry>();
		// For Level1 the nodes are (−2, 2), (−1.5, 3), (2, 2), (1.5, 3).
		Vector2[] nodes = { new Vector2(-2 * s, 2), new Vector2(-1.5f * s, 3), new Vector2(2 * s, 2), new Vector2(1.5f * s, 3) };
		level.geometry.nodes = nodes.Select((n, i) => Node("Node" + (i + 1), level.geometry.transform, n.x, n.y).transform).ToList();
		Vector2[] boxes = { new Vector2(-s, -1), new Vector2(-1.2f * s, 1.6f) };
		// Take(index % 3) gives Level1 no box, Level2 Box1 and Level3 both. Box1 at (−s, −1)
		// mirrors the avatar's anchor. Ball fills every floater in this list it passes.
		level.floaters = boxes.Take(index % 3).Select((b, i) => SpriteNode("Box" + (i + 1), level.transform, "box", b.x, b.y).gameObject.AddComponent<Floater>()).ToList();

		InputManager input = Node("InputManager", null).AddComponent<InputManager>();
		// The prefabs and material come from MakeAssets.
		input.linePrefab = line;
		input.triggerPrefab = trigger;
		input.ballPrefab = ball;
		input.zone = zone;
		input.drawLineColor = new Color(0.2f, 0.4f, 1f);
		input.lineMaterial = lineMaterial;
		// Only Level1 gets the tip and the hand hint at (−1.5, 1).
		if (index == 0)
		{
			input.playerTip = "Draw a loop around the water on the side away from you.";
			GameObject hint = Node("Hint", null, -1.5f, 1);
			hint.AddComponent<TutorialGimmick>();
			SpriteNode("HintHand", hint.transform, "hand", 0, 0);
		}
	}

	// ---------------------------------------------------------------- Helpers

	static RuntimeAnimatorController Controller(string defaultState, params string[] states)
	{
		// The default state is added only if it is also listed, so Controller("idle") starts with
		// no states at all.
		var c = new RuntimeAnimatorController { defaultState = defaultState };
		foreach (string state in states)
		{
			// Each name serves as both a trigger and a state holding a default AnimatorState.
			c.triggers[state] = state;
			c.states[state] = new AnimatorState();
		}
		return c;
	}

	/// <summary>
	/// A mono 44100 Hz clip whose sample count is truncated: 0.3 s gives 13230 samples, 1.5 s gives
	/// 66150.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }

	static GameObject Node(string name, Transform parent, float x = 0, float y = 0, params System.Type[] types)
	{
		GameObject go = new GameObject(name, types);
		// A null parent leaves the object at the scene root.
		go.transform.SetParent(parent);
		// Set after parenting, so x and y are relative to the parent; z is always 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Ui(string name, Transform parent, float x = 0, float y = 0) { return Node(name, parent, x, y, typeof(RectTransform)); }

	/// <summary>A scrolling area as wide as the screen.</summary>
	static RectTransform Area(string name, Transform parent, float height)
	{
		RectTransform area = (RectTransform)Ui(name, parent).transform;
		// 540 wide, as in the summary; only the height varies.
		area.sizeDelta = new Vector2(540, height);
		return area;
	}

	static Camera MainCamera(string name, float size)
	{
		GameObject go = Node(name, null, 0, 0);
		// Overrides Node's z = 0 so the camera sits 10 units in front of the scene.
		go.transform.position = new Vector3(0, 0, -10);
		// The tag lets Camera.main find it, which Draw relies on.
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		// Half the view's height in world units: 5 gives a 10-unit-tall view.
		cam.orthographicSize = size;
		return cam;
	}

	static SpriteRenderer SpriteNode(string name, Transform parent, string sprite, float x, float y)
	{
		SpriteRenderer r = Node(name, parent, x, y).AddComponent<SpriteRenderer>();
		// A new Sprite is made on every call, named after the string.
		r.sprite = new Sprite(sprite);
		return r;
	}

	static Text Label(string name, Transform parent, string text, float x, float y)
	{
		Text t = Ui(name, parent, x, y).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent, Sprite sprite, float x, float y)
	{
		Image i = Ui(name, parent, x, y).AddComponent<Image>();
		// May be null, as for the medal pieces and dots.
		i.sprite = sprite;
		return i;
	}

	/// <summary>A button as the scenes wire it: the juiced click beside its own handler.</summary>
	static Button Press(string name, Transform parent, float x, float y, UnityAction onClick)
	{
		GameObject go = Ui(name, parent, x, y);
		// Press adds an Image before the Button; Menu and the store's text buttons skip it.
		go.AddComponent<Image>();
		return Wire(go, onClick);
	}

	static Button Wire(GameObject go, UnityAction onClick)
	{
		Button button = go.AddComponent<Button>();
		// JuicedButton.OnClick is added before the scene's handler, so Host.Click's Invoke reaches
		// it first.
		button.onClick.AddListener(go.AddComponent<JuicedButton>().OnClick);
		button.onClick.AddListener(onClick);
		return button;
	}
}
