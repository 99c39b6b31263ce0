/*
 * Keeps one persistent object that, on first Awake, turns inspector manifests into static lookup
 * tables for characters, menu and post-level scenes and levels, builds an audio pool plus looping
 * sources, and loads the first scene. Callers pick a destination through the static LoadLevel and
 * LoadScene overloads, which write sceneToBeLoaded and pass it to the private LoadScene. That
 * method either loads at once or sets an animator trigger, leaving the load to
 * EnterCircleWipeEnded, EnterFlashEnded or EnterBlackEnded, which nothing in this class calls.
 * Every load path runs GameReset, which saves progress, refreshes the HUD and clears static state
 * in other classes. The static members are null until Awake has run, so nothing may call them
 * earlier.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Linq;


public class MasterFlow : MonoBehaviour {

	/// <summary>
	/// Set only by the first Awake; the static helpers read inspector fields through it and fail
	/// while it is null.
	/// </summary>
	public static MasterFlow instance;

	[Header("Characters")]
	public static Dictionary<string, GameObject> characterMasterList;
	public PrefabManifest characters;
	/// <summary>
	/// Position, in dictionary value order, of the prefab whose name equals the requested id, or -1
	/// when no prefab has that name.
	/// </summary>
	public static int selectedAvatarCharacterIndex;
	public static GameObject selectedAvatarCharacter;


	/// <summary>
	/// Read by GameReset to decide whether the progress bar and the "group-stage" label are shown.
	/// </summary>
	public static bool sceneToBeLoadedIslevel = false;
	private Animator sceneTransitionAnimator;


	public LevelManifest levels;
	/// <summary>
	/// Flattened order of all levels: each group's own level comes first, then its mid levels.
	/// </summary>
	public static List<int> levelBuildIndexes_Sorted;
	public static List<List<int>> levelNestedToSorted;
   	public static List<KeyValuePair<int, int>> levelSortedToNested;


	public static Dictionary<PostLevelScene, int> scenePostLevelMasterList;
    [Header("Scenes: Post-Level")]
	public string win;
    public string loseA;
    public string loseB;

	public static Dictionary<MenuScene, int> sceneMenuMasterList;
    [Header("Scenes: Menus")]
    public string store;
    public string map;

	[Header("HUD")]
	public Text debugConsole;
	public bool debugFPS;
	public bool debugCharacter;
	public bool debugLevelName;
	public Transform HUDAnchor;
	public Canvas canvas;
	public ProgressBar progressBar;
	public Text progressText;
	public Transform mapButton;
	public Transform toStoreButton;
    public Transform fromStoreButton;
    public Transform audioModeButton;
    public Transform audioMode1;
    public Transform audioMode2;
    public Transform audioMode3;
    public Transform audioMode4;
    public Text coinsLabel;
    public Text revivesLabel;
    public Sprite enabledRevives;
    public Sprite disabledRevives;
    public Image reviveIcon;
    public Text tipHUD;

	[Header("Level Costumization")]
	public Color lineColor;
	public int lineSortingOrder;
	public Color levelOutlineColor;
	public List<Color> levelColors;
	public List<Texture2D> levelTextures;
	public static Color levelColorR;
	public static Color levelColorG;
	public static Color levelColorB;
	public static Texture2D levelTextureR;
	public static Texture2D levelTextureG;
	public static Texture2D levelTextureB;
	public static Vector2 levelTextureOffset;
	public List<Sprite> boxSprites;
	public static List<Sprite> levelBoxSprites;

	[Header("MUSIC & SFX")]
	public AudioClip music_theme;
	public AudioClip success1;
    public AudioClip success2;
    public AudioClip success3;
    public AudioClip checkpoint1;
    public AudioClip checkpoint2;
    public AudioClip selectA;
    public AudioClip selectB;
    public AudioClip selectC;
    public AudioClip selectD;
    public AudioClip win1;
    public AudioClip waterEnter;
    public AudioClip waterExit;
    public AudioClip waterLoop;
    public AudioClip drawingLoop;
    /// <summary>
    /// Holds the pool size only until Awake fills the pool; after that it is reset to 0 and used as
    /// the round-robin cursor in PlayAudioClip.
    /// </summary>
    private static int audioSourceCount = 15;
    public static List<AudioSource> audioSources;
    public static AudioSource themeMusic;
    public static AudioSource drawingSFX;
    public static AudioSource waterStartSFX;
    public static AudioSource waterStopSFX;
    public static AudioSource waterLoopSFX;
    public static AudioSource waterLoopBackgroundSFX;
    /// <summary>
    /// With both ends at -1 no Time.time can fall inside a window, so each water sound stays off
    /// until SetWaterSFXTimmings opens it.
    /// </summary>
    public static float waterStartSFXTimecodeA = -1;
    public static float waterStartSFXTimecodeB = -1;
    public static float waterStopSFXTimecodeA = -1;
    public static float waterStopSFXTimecodeB = -1;
    public static float waterBackrgoundSFXTimecodeA = -1;
    public static float waterBackrgoundSFXTimecodeB = -1;

    [Header("Medals")]
    public List<Sprite> medals;


    /// <summary>
    /// Stays -1 until a transition records the scene being left; Awake then loads the map on -1 and
    /// reloads this scene otherwise.
    /// </summary>
    public static int lastLoadedScene = -1;
	public static int sceneToBeLoaded = -1;
	/// <summary>
	/// Starts below zero, so readers clamp it with Mathf.Max(0, ...) before using it as an index.
	/// </summary>
	public static int currentLevel = -2;
    public static int currentLevelGroup = -1;
    public static int currentLevelStage = -1;

    /// <summary>
    /// Transition state from the previous frame, so that Update reorders the HUD only when that
    /// state changes.
    /// </summary>
    bool inTransitionFlag;


	public enum MenuScene {
		Store, Map
	}

	public enum PostLevelScene {
		Win, LoseA, LoseB, Progress
	}

	public enum SceneTransition {
		Hardcut, Circle, QuickCircle, Flash, QuickFlash, Black
	}


	/// <summary>
	/// Order matters here: player data loads before SelectCharacter and SetAudioMode read it, every
	/// audio source exists before SetAudioMode mutes them, and the tables exist before the first
	/// LoadScene.
	/// </summary>
	void Awake() {
        if(instance == null) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(this.gameObject);
            // A duplicate leaves the statics, the audio pool and the scene to the first instance.
            return;
        }

        PlayerData.LoadData();
        
        characterMasterList = new Dictionary<string, GameObject> ();
		foreach(NamedPrefab character in characters.prefabs) {
			// Throws on a duplicate prefab name.
			characterMasterList.Add(character.gameObject.name, character.gameObject);
		}

		scenePostLevelMasterList = new Dictionary<PostLevelScene, int> ();
		// GetSceneIndexByName gives -1 for any name missing from build settings, and that -1 is
		// stored as is.
		scenePostLevelMasterList.Add (PostLevelScene.LoseA, GetSceneIndexByName(loseA));
		scenePostLevelMasterList.Add (PostLevelScene.LoseB, GetSceneIndexByName(loseB));
		scenePostLevelMasterList.Add (PostLevelScene.Win, GetSceneIndexByName(win));
		scenePostLevelMasterList.Add (PostLevelScene.Progress, GetSceneIndexByName(map));

		sceneMenuMasterList = new Dictionary<MenuScene, int> ();
		sceneMenuMasterList.Add (MenuScene.Store, GetSceneIndexByName(store));
		sceneMenuMasterList.Add (MenuScene.Map, GetSceneIndexByName(map));

		levelNestedToSorted = new List<List<int>> ();
		levelBuildIndexes_Sorted = new List<int> ();
		levelSortedToNested = new List<KeyValuePair<int, int>> ();

		// Three slots must exist before ReTextureLevel writes to indexes 0 to 2.
		levelBoxSprites = new List<Sprite> {
			null, null, null
		};

		// Example: group 0 has two mid levels and group 1 has one, giving levelNestedToSorted
		// [[0,1,2],[3,4]] and levelSortedToNested (0,0),(0,1),(0,2),(1,0),(1,1). Stage 0 is the
		// group's own level and stage l+1 is midLevels[l].
		List<CheckpointLevel> nestedLevels = levels.GetNestedList();
		for(int i = 0; i < nestedLevels.Count; i++) {
			List<int> sort = new List<int> ();
			int buildIndex = nestedLevels[i].buildIndex;
			levelBuildIndexes_Sorted.Add (buildIndex);
			// Count - 1 is the sorted index of the entry just appended.
			sort.Add (levelBuildIndexes_Sorted.Count - 1);
			levelSortedToNested.Add (new KeyValuePair<int, int>(i, 0));
			for(int l = 0; l < nestedLevels[i].midLevels.Count; l++) {
				buildIndex = nestedLevels [i].midLevels [l].buildIndex;
				levelBuildIndexes_Sorted.Add (buildIndex);
				sort.Add (levelBuildIndexes_Sorted.Count - 1);
				levelSortedToNested.Add (new KeyValuePair<int, int>(i, l + 1));
			}
			levelNestedToSorted.Add (sort);
		}

		sceneTransitionAnimator = GetComponent<Animator> ();

		audioSources = new List<AudioSource> ();
		for(int i = 0; i < audioSourceCount; i++) {
			audioSources.Add(gameObject.AddComponent<AudioSource> ());
		}
		// From here on the field is the pool cursor.
		audioSourceCount = 0;
		// Starts playing silently and keeps looping, so it is heard only when its volume is
		// raised; nothing in this class raises it.
		drawingSFX = gameObject.AddComponent<AudioSource> ();
		drawingSFX.loop = true;
		drawingSFX.volume = 0.0f;
		drawingSFX.clip = drawingLoop;
		drawingSFX.pitch = 1.2f;
		drawingSFX.Play();
		waterStartSFX = gameObject.AddComponent<AudioSource> ();
		waterStartSFX.clip = waterEnter;
		waterStartSFX.volume = 0.5f;
		waterStopSFX = gameObject.AddComponent<AudioSource> ();
		waterStopSFX.clip = waterExit;
		waterStopSFX.volume = 0.5f;
		waterLoopSFX = gameObject.AddComponent<AudioSource> ();
		waterLoopSFX.clip = waterLoop;
		waterLoopSFX.loop = true;
		waterLoopSFX.pitch = 1.5f;
		waterLoopSFX.volume = 0.0f;
		// Both water loops play from the start at volume 0, and Update fades them in and out.
		waterLoopSFX.Play();
		waterLoopBackgroundSFX = gameObject.AddComponent<AudioSource> ();
        waterLoopBackgroundSFX.clip = waterLoop;
		waterLoopBackgroundSFX.loop = true;
		waterLoopBackgroundSFX.volume = 0.0f;
		waterLoopBackgroundSFX.pitch = 1.35f;
		waterLoopBackgroundSFX.Play();
		themeMusic = gameObject.AddComponent<AudioSource> ();
        themeMusic.clip = music_theme;
        themeMusic.loop = true;
        themeMusic.volume = 0.12f;
		themeMusic.Play();
		SetAudioMode ();


		SelectCharacter (PlayerData.GetSelectedCharacter());

		ReTextureLevel();

		// A first start goes to the map by Hardcut, which also runs GameReset; the else branch
		// reloads the remembered scene without GameReset.
		if(lastLoadedScene < 0) {
			LoadScene (MenuScene.Map, SceneTransition.Hardcut);
		} else {
			SceneManager.LoadScene (lastLoadedScene);
		}

	}
	
	// Update is called once per frame
	void Update () {

		// FPS is timeScale / deltaTime, so at timeScale 1 and deltaTime 0.0167 it shows 60. At
		// timeScale 0 it shows 00.
		debugConsole.text = (debugFPS?"FPS: " + (Time.timeScale/Time.deltaTime).ToString("00") : string.Empty) +
			(debugCharacter?"\n" + selectedAvatarCharacter.name : string.Empty) +
			(debugLevelName?"\n" + SceneManager.GetActiveScene().name : string.Empty) +
			string.Empty;

		// Any layer-0 state other than "idle" counts as a transition.
		bool inTransition = !sceneTransitionAnimator.GetCurrentAnimatorStateInfo (0).IsName ("idle");
		if (inTransition != inTransitionFlag) {
			// During a transition the anchor moves one below the last canvas child, so that child
			// draws over the HUD, and the sorting order rises from 999 to 1001.
			HUDAnchor.SetSiblingIndex (canvas.transform.childCount - (inTransition ? 2 : 1));
			canvas.sortingOrder = (inTransition ? 1001 : 999);
		}
		inTransitionFlag = inTransition;

		// The one-shot starts only if it is not already playing while Time.time is inside its
		// window.
		if(!waterStartSFX.isPlaying && Time.time > waterStartSFXTimecodeA && Time.time < waterStartSFXTimecodeB) {
			waterStartSFX.Play ();
		}
		if(!waterStopSFX.isPlaying && Time.time > waterStopSFXTimecodeA && Time.time < waterStopSFXTimecodeB) {
			waterStopSFX.Play ();
		}
		// Each frame the volume moves a fraction deltaTime*10 of the way to its target, which is
		// 0.35 from the start window's opening to the stop window's close and 0 otherwise. At 60
		// fps that fraction is about 0.17.
		waterLoopSFX.volume = Mathf.Lerp (waterLoopSFX.volume, (Time.time > waterStartSFXTimecodeA && Time.time < waterStopSFXTimecodeB) ? 0.35f : 0.0f, Time.deltaTime * 10.0f);
		waterLoopBackgroundSFX.volume = Mathf.Lerp (waterLoopBackgroundSFX.volume, (Time.time > waterBackrgoundSFXTimecodeA && Time.time < waterBackrgoundSFXTimecodeB) ? 0.25f : 0.0f, Time.deltaTime * 5.0f);

	}


	/// <summary>
	/// Compares a sorted index with the saved maximum, clamped to 0, so level 0 always counts as
	/// played.
	/// </summary>
	public static bool LevelWasPlayed(int levelIndex) {
		return levelIndex <= Mathf.Max (0, PlayerData.GetMaxLevel ());
	}

	/// <summary>
	/// Unlike the other overload, this compares against currentLevel rather than the saved maximum.
	/// Negative indexes are raised to 0, and indexes above the range throw.
	/// </summary>
	public static bool LevelWasPlayed(int groupIndex, int stageIndex) {
		return (levelNestedToSorted [Mathf.Max (0, groupIndex)][Mathf.Max (0, stageIndex)]) <= Mathf.Max(0, currentLevel);
	}

	/// <summary>
	/// An unknown id falls back to the first prefab, or to null when there are none, but the id is
	/// still saved and the index becomes -1.
	/// </summary>
	public static void SelectCharacter(string id) {
		if (characterMasterList.ContainsKey (id)) {
			selectedAvatarCharacter = characterMasterList [id];
		} else {
			selectedAvatarCharacter = characterMasterList.Values.FirstOrDefault ();
		}
		PlayerData.SetSelectedCharacter (id);
		selectedAvatarCharacterIndex = characterMasterList.Values.ToList ().FindIndex (c => c.name == id);
	}

	public static void LoadLevel(int group, int stage, SceneTransition transition) {
		currentLevelGroup = group;
		currentLevelStage = stage;
		// Only the upper end is clamped. Example with group sizes [3,2]: group 1, stage 5 gives
		// Min(5, 2-1) = 1, so the sorted index is 4.
		currentLevel = levelNestedToSorted [Mathf.Min (group, levelNestedToSorted.Count - 1)] [Mathf.Min (stage, levelNestedToSorted [group % levelNestedToSorted.Count].Count - 1)];
		// The modulo keeps the build-index lookup inside the list.
		sceneToBeLoaded = levelBuildIndexes_Sorted [currentLevel % levelBuildIndexes_Sorted.Count];
		sceneToBeLoadedIslevel = true;
		LoadScene (transition);
    }

	public static void LoadLevel(int level, SceneTransition transition) {
		// A negative level reloads the active scene and leaves currentLevel, group and stage
		// unchanged, while still flagging the target as a level.
		if (level < 0) {
			sceneToBeLoaded = SceneManager.GetActiveScene ().buildIndex;
		} else {
			currentLevel = level;
			KeyValuePair<int, int> groupAndStage = levelSortedToNested [Mathf.Min (level, levelSortedToNested.Count - 1)];
			currentLevelGroup = groupAndStage.Key;
			currentLevelStage = groupAndStage.Value;
			sceneToBeLoaded = levelBuildIndexes_Sorted [level % levelBuildIndexes_Sorted.Count];
		}
		sceneToBeLoadedIslevel = true;
		LoadScene (transition);
	}

	/// <summary>
	/// Every public overload only sets the target and its level flag, then defers to the private
	/// LoadScene.
	/// </summary>
	public static void LoadScene(int sceneIndex, bool sceneIslevel, SceneTransition transition) {
		sceneToBeLoaded = sceneIndex;
		sceneToBeLoadedIslevel = sceneIslevel;
		LoadScene (transition);
	}

	public static void LoadScene(MenuScene menu, SceneTransition transition) {
		sceneToBeLoaded = sceneMenuMasterList [menu];
		sceneToBeLoadedIslevel = false;
		LoadScene (transition);
	}

	public static void LoadScene(PostLevelScene postLevel, SceneTransition transition) {
		sceneToBeLoaded = scenePostLevelMasterList [postLevel];
		sceneToBeLoadedIslevel = false;
		LoadScene (transition);
	}


	/// <summary>
	/// Colors and textures advance with the level. With 4 colors, level 5 takes colors 1, 2 and 3.
	/// The offset uses the int overload of Random.Range, so each component is a whole number from 0
	/// to 99.
	/// </summary>
	private static void ReTextureLevel() {
		levelTextureOffset = new Vector2 (UnityEngine.Random.Range (0, 100), UnityEngine.Random.Range (0, 100));
		int levelIndex = Mathf.Max (0, currentLevel);
		levelColorR = instance.levelColors [levelIndex % instance.levelColors.Count];
		levelColorG = instance.levelColors [(levelIndex + 1) % instance.levelColors.Count];
		levelColorB = instance.levelColors [(levelIndex + 2) % instance.levelColors.Count];
		levelTextureR = instance.levelTextures [levelIndex % instance.levelTextures.Count];
		levelTextureG = instance.levelTextures [(levelIndex + 1) % instance.levelTextures.Count];
		levelTextureB = instance.levelTextures [(levelIndex + 2) % instance.levelTextures.Count];
        
        // The three box sprites are drawn independently, so they may repeat.
        levelBoxSprites[0] = instance.boxSprites[UnityEngine.Random.Range(0, instance.boxSprites.Count)];
        levelBoxSprites[1] = instance.boxSprites[UnityEngine.Random.Range(0, instance.boxSprites.Count)];
        levelBoxSprites[2] = instance.boxSprites[UnityEngine.Random.Range(0, instance.boxSprites.Count)];
	}



	/// <summary>
	/// Runs with every load. Because SceneManager.LoadScene completes on a later frame, the active
	/// scene here is still the one being left.
	/// </summary>
	private static void GameReset() {

        // Raises the saved maximum to the level being entered, never lowers it.
        if (currentLevel > PlayerData.GetMaxLevel())
        {
            PlayerData.SetMaxLevel(currentLevel);
        }

        AnalyticsManager.CheckLevels();

		instance.progressBar.Enable (sceneToBeLoadedIslevel);
		instance.progressText.text = sceneToBeLoadedIslevel ? (currentLevelGroup + 1) + "-" + (currentLevelStage + 1)  : string.Empty;

        // Reloading the same scene keeps its colors, textures and box sprites.
        if (SceneManager.GetActiveScene().buildIndex != sceneToBeLoaded) {
            ReTextureLevel();
		}

		// The map button is hidden on the map and the store, the to-store button only on the
		// store, and the from-store button shows only on the store. The audio mode button shows
		// only on those two.
		instance.mapButton.gameObject.SetActive(sceneToBeLoaded != sceneMenuMasterList[MenuScene.Map] && sceneToBeLoaded != sceneMenuMasterList[MenuScene.Store]);
		instance.toStoreButton.gameObject.SetActive(sceneToBeLoaded != sceneMenuMasterList[MenuScene.Store]);
		instance.fromStoreButton.gameObject.SetActive(sceneToBeLoaded == sceneMenuMasterList[MenuScene.Store]);

        instance.audioModeButton.gameObject.SetActive((sceneToBeLoaded == sceneMenuMasterList[MenuScene.Map] || sceneToBeLoaded == sceneMenuMasterList[MenuScene.Store]));
        instance.coinsLabel.text = PlayerData.GetPlayerCoins().ToString("000");
        instance.revivesLabel.text = PlayerData.GetPlayerRevives().ToString();
        instance.reviveIcon.sprite = (PlayerData.GetPlayerRevives() == 0 ? instance.disabledRevives : instance.enabledRevives); 

        // Clears static state held by other classes so the next scene does not see the previous
        // scene's balls, particles or geometry.
        Ball.occupiedNodes = null;
        Ball.allBalls = null;
        Ball.managed = false;
        SubParticle.allParticles = null;
        LevelManager.activeGeometry = null;
        LevelManager.previousGeometry = null;
        LevelManager.activeCombinationIndex = -1;
        LevelManager.previousCombinationIndex = -1;
        LiquidFX.wobbleAmplitude = 0;

        // Closes every water window again, and Update then fades the loops to silence.
        waterStartSFXTimecodeA = -1;
        waterStartSFXTimecodeB = -1;
        waterStopSFXTimecodeA = -1;
        waterStopSFXTimecodeB = -1;
        waterBackrgoundSFXTimecodeA = -1;
        waterBackrgoundSFXTimecodeB = -1; 

        instance.tipHUD.text = string.Empty;

        PopUpManager.DeactivateAll();
	}

	/// <summary>
	/// Hardcut loads at once and does not record lastLoadedScene. The Quick variants load at once
	/// and trigger the exit animation about one frame later. Circle, Flash and Black only start the
	/// enter animation.
	/// </summary>
	private static void LoadScene(SceneTransition transition) {
		switch(transition) {

			case SceneTransition.Hardcut:
				SceneManager.LoadScene (sceneToBeLoaded);
				GameReset ();
				break;

			case SceneTransition.Circle:
				instance.sceneTransitionAnimator.SetTrigger ("enterCircle");
				break;

			case SceneTransition.Flash:
				instance.sceneTransitionAnimator.SetTrigger ("enterFlash");
				break;

			case SceneTransition.Black:
				instance.sceneTransitionAnimator.SetTrigger ("enterBlack");
				break;

			case SceneTransition.QuickCircle:
				lastLoadedScene = SceneManager.GetActiveScene ().buildIndex;
				SceneManager.LoadScene (sceneToBeLoaded);
				GameReset ();
				// A delay of Time.deltaTime is roughly one frame.
				instance.Invoke ("ExitCircle", Time.deltaTime);
				break;

			case SceneTransition.QuickFlash:
				lastLoadedScene = SceneManager.GetActiveScene ().buildIndex;
				SceneManager.LoadScene (sceneToBeLoaded);
				GameReset ();
				instance.Invoke ("ExitFlash", Time.deltaTime);
				break;

		}
	}

	/// <summary>
	/// Loads before GameReset, while EnterFlashEnded and EnterBlackEnded reset first; both orders
	/// see the old scene as active.
	/// </summary>
	public void EnterCircleWipeEnded() {
		lastLoadedScene = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (sceneToBeLoaded);
		GameReset ();
		instance.Invoke ("ExitCircle", Time.deltaTime);
	}

	public void EnterFlashEnded() {
		GameReset ();
		lastLoadedScene = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (sceneToBeLoaded);
		instance.Invoke ("ExitFlash", Time.deltaTime);
	}

	/// <summary>
	/// No exit trigger follows the black transition.
	/// </summary>
	public void EnterBlackEnded() {
		GameReset ();
		lastLoadedScene = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (sceneToBeLoaded);
	}

	private void ExitCircle() {
		sceneTransitionAnimator.SetTrigger ("exitCircle");
	}

	private void ExitFlash() {
		instance.sceneTransitionAnimator.SetTrigger ("exitFlash");
	}

    /// <summary>
    /// Cycles 0 to 1 to 2 to 3 and back to 0, saving each mode before applying it.
    /// </summary>
    public void ToggleAudioMode() {
        PlayerData.SetAudioMode((PlayerData.GetAudioMode() + 1) % 4);
        SetAudioMode();
    }

    /// <summary>
    /// Mode 0 leaves everything on, 1 mutes music, 2 mutes sound effects and 3 mutes both. Note
    /// that audioMode2 is shown for mode 2 and audioMode3 for mode 1.
    /// </summary>
    private void SetAudioMode() { 
        int audioMode = PlayerData.GetAudioMode();
        audioMode1.gameObject.SetActive(audioMode == 0);
        audioMode2.gameObject.SetActive(audioMode == 2);
        audioMode3.gameObject.SetActive(audioMode == 1);
        audioMode4.gameObject.SetActive(audioMode == 3);
        MuteMusic(audioMode == 1 || audioMode == 3);
        MuteSFX(audioMode == 2 || audioMode == 3);
    }


    public static void MuteMusic(bool val) {
       themeMusic.mute = val;
    }

    /// <summary>
    /// Covers the pool and every dedicated source except the theme music.
    /// </summary>
    public static void MuteSFX(bool val) {
        foreach(AudioSource x in audioSources) {
        x.mute = val;
        }
        drawingSFX.mute = val;
        waterStartSFX.mute = val;
        waterStopSFX.mute = val;
        waterLoopSFX.mute = val;
        waterLoopBackgroundSFX.mute = val;
    }

    public static void KillSFX() {
        PlayAudioClip(instance.success3, 0.6f, 0.5f);
    }

    public static void BoxWinSFX() {
        PlayAudioClip(instance.checkpoint2, 1.5f, 0.5f);
    }

	/// <summary>
	/// Reuses the source at the cursor, stopping whatever it was playing, so at most 15 pooled
	/// clips overlap. The 16th call cuts off the first.
	/// </summary>
	public static void PlayAudioClip(AudioClip clip, float pitch, float volume) {
		audioSources [audioSourceCount].Stop ();
		audioSources[audioSourceCount].clip = clip;
		audioSources[audioSourceCount].volume = volume;
		audioSources[audioSourceCount].pitch = pitch;
		audioSources[audioSourceCount].Play ();
		audioSourceCount = (audioSourceCount + 1) % audioSources.Count;

	}

	/// <summary>
	/// Leaves the volume at whatever the previous clip on that source set.
	/// </summary>
	public static void PlayAudioClip(AudioClip clip) {
		audioSources [audioSourceCount].Stop ();
		audioSources[audioSourceCount].clip = clip;
		audioSources[audioSourceCount].pitch = 1.0f;
		audioSources[audioSourceCount].Play ();
		audioSourceCount = (audioSourceCount + 1) % audioSources.Count;
	}

	/// <summary>
	/// Example, called at Time.time 1 with start 2 and end 5: the enter sound plays between 2 and
	/// 2.5, the exit sound between 4 and 5, the main loop is audible from 2 to 5 and the background
	/// loop from 1 to 5.
	/// </summary>
	public static void SetWaterSFXTimmings(float start, float end) {
		waterStartSFXTimecodeA = start;
		waterStartSFXTimecodeB = start + 0.5f;
		waterStopSFXTimecodeA = end - 1.0f;
		waterStopSFXTimecodeB = end;
		waterBackrgoundSFXTimecodeA = Time.time;
		waterBackrgoundSFXTimecodeB = end;
	}


	/// <summary>
	/// Keeps the file name up to its first dot, so "Assets/Levels/L1.unity" gives "L1".
	/// </summary>
	public static string GetSceneNameByIndex(int index) {
		return SceneUtility.GetScenePathByBuildIndex(index).Split('/').LastOrDefault().Split('.').FirstOrDefault();
	}

	/// <summary>
	/// Linear scan over build settings that returns the first match or -1.
	/// </summary>
	public static int GetSceneIndexByName(string name) {
		for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++) {
			if (name == GetSceneNameByIndex (i)) {
				return i;
			}
		}
		return -1;
	}

}
