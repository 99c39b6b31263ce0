/*
 * Turns a mouse drag into a closed lasso, spawns balls on the level nodes it encloses, and ends
 * the level on a win or death. While the button is held, Update adds points to a LineRenderer. On
 * release it closes the loop and builds a PolygonCollider2D from the raw points. It then pulls the
 * line back inside the InputZone, and about a frame later GetBalls uses that collider to pick
 * nodes. Once balls exist, freeze fades the line and blocks drawing. After a win or death,
 * winFailTimer runs until EndLevel advances, shows a popup or reloads through MasterFlow and
 * PopUpManager.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class InputManager: MonoBehaviour
{
    public float xMin;
    public GameObject linePrefab, triggerPrefab, ballPrefab;
    LineRenderer line;
    PolygonCollider2D trigger;
    public InputZone zone;
    public Color drawLineColor;
    public float winFailTimer;
    [HideInInspector]
    public bool freeze;
    public Material lineMaterial;
    Color lineColorInvisible;
    bool hasWon;
    public string playerTip;

    public static InputManager instance;

    private void Awake()
    {
        // The scene index is saved even when MasterFlow is missing; in that case scene 0 loads and
        // this object never becomes the instance.
        MasterFlow.lastLoadedScene = SceneManager.GetActiveScene().buildIndex;
        if (MasterFlow.instance == null)
        {
            SceneManager.LoadScene(0);
            return;
        }

        instance = this;
        lineColorInvisible = drawLineColor;
        lineColorInvisible.a = 0;
        hasWon = false;

        if (!string.IsNullOrEmpty(playerTip))
        {
            MasterFlow.instance.tipHUD.gameObject.SetActive(true);
            MasterFlow.instance.tipHUD.text = "TIP:\n" + playerTip;
        }
        else
        {
            MasterFlow.instance.tipHUD.gameObject.SetActive(false);
        }
    }

    Vector2 lastMousePos;

    void Update()
    {
        // EndLevel fires once winFailTimer passes 2 after a death, or 1.5 otherwise.
        // willLoadNewScene makes it run only once per scene.
        if (winFailTimer > (AvatarCharacter.instance.IsDead() ? 2f : 1.5f) && !willLoadNewScene)
        {
            willLoadNewScene = true;
            EndLevel();
        }

        if (Ball.GetReachedEndRatio() >= 1 && !AvatarCharacter.instance.IsDead())
        {
            // Winning needs every floater to be isOkay. Otherwise the timer still runs, and
            // because hasWon stays false, EndLevel later reloads.
            if (!LevelManager.instance.floaters.Where(x => !x.isOkay).Any() && !hasWon)
            {
                AvatarCharacter.SetState(AvatarCharacter.CharacterState.Won);
                MasterFlow.BoxWinSFX();
                foreach (Floater f in LevelManager.instance.floaters)
                {
                    f.BoxExplode();
                }
                hasWon = true;
            }
            winFailTimer += Time.deltaTime;
        }

        else if (AvatarCharacter.instance.IsDead())
        {
            winFailTimer += Time.deltaTime;

        }


        Vector2 currentMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Pointer speed is in world units per second, so a speed of 10 gives a target volume of
        // 0.5. The Lerp by deltaTime*20 smooths the change instead of jumping to it.
        float pointerSpeed = (currentMousePos - lastMousePos).magnitude / Time.deltaTime;
        lastMousePos = currentMousePos;
        MasterFlow.drawingSFX.volume = Mathf.Lerp(MasterFlow.drawingSFX.volume
            , Input.GetMouseButton(0) && !freeze ? pointerSpeed/20 : 0, Time.deltaTime * 20);

        if (freeze)
        {
            // While frozen, the line fades toward the draw colour at zero alpha and all drawing
            // input is skipped.
            line.material.color = Color.Lerp(line.material.color, lineColorInvisible, Time.deltaTime * 1.5f);
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (line != null)
            {
                Destroy(line.gameObject);
            }
            
            GameObject lineGO = Instantiate(linePrefab, Vector3.zero, Quaternion.identity);
            line = lineGO.GetComponent<LineRenderer>();
        }

        if (Input.GetMouseButton(0))
        {
            line.positionCount++;
            // ScreenToWorldPoint gives the camera's z for the zero-depth mouse position, and
            // subtracting it puts the point at z = 0.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - new Vector3(0, 0, Camera.main.transform.position.z);
            line.SetPosition(line.positionCount - 1, pos);
            // The colour shows whether the newest point is inside the zone.
            line.material.color = zone.Contains(pos) ? drawLineColor : zone.lineColor;
        }

        if (Input.GetMouseButtonUp(0))
        {
            line.positionCount++;
            // Repeating the first point closes the loop before it becomes a polygon.
            line.SetPosition(line.positionCount - 1, line.GetPosition(0));

            if (trigger != null)
            {
                Destroy(trigger.gameObject);
            }

            GameObject triggerGO = Instantiate(triggerPrefab, Vector3.zero, Quaternion.identity);
            trigger = triggerGO.GetComponent<PolygonCollider2D>();
            Vector3[] points = new Vector3[line.positionCount];
            line.GetPositions(points);
            // The collider is built from the points before they are clamped, so ball selection
            // uses the shape as drawn, further limited by zone.Contains in GetBalls.
            trigger.points = points.Select(x => (Vector2)x).ToArray();

            // With exactly three control points the zone is treated as a box: x is clamped between
            // the first two control points and y within vertices3. With more, each outside point
            // jumps to the nearest vertex of the first path of verticesPlus.
            if (zone.controlPoints.Count == 3)
            {
                for (int i = 0; i < line.positionCount; i++)
                {
                    line.SetPosition(i, new Vector3(
                        Mathf.Clamp(line.GetPosition(i).x, zone.controlPoints[0].position.x, zone.controlPoints[1].position.x),
                        Mathf.Clamp(line.GetPosition(i).y, zone.vertices3.yMin, zone.vertices3.yMax),
                        line.GetPosition(i).z
                        ));
                }
            }

            else if (zone.controlPoints.Count > 3)
            {
                for (int i = 0; i < line.positionCount; i++)
                {
                    if (!zone.Contains(line.GetPosition(i)))
                    {
                        line.SetPosition(i, zone.verticesPlus.GetPath(0).OrderBy(x => Vector2.Distance(x, line.GetPosition(i))).ToList()[0]);
                    }
                }
            }

            line.material.color = drawLineColor;
            // GetBalls is called by name about one frame later instead of immediately.
            Invoke("GetBalls", Time.deltaTime);
        }
    }

    /// <summary>
    /// Every node inside both the drawn polygon and the zone gets a ball that stores its node
    /// index, and the trigger is discarded either way. With no ball the line is removed so drawing
    /// can start again; otherwise freeze stops input. The character turns Afraid in both cases.
    /// </summary>
    void GetBalls()
    {
        int ballCount = 0;
        for (int i = 0; i < LevelManager.activeGeometry.nodes.Count; i++)
        {
            
            if (trigger.OverlapPoint(LevelManager.activeGeometry.nodes[i].position) && zone.Contains(LevelManager.activeGeometry.nodes[i].position))
            {
                GameObject ball = Instantiate(ballPrefab, LevelManager.activeGeometry.nodes[i].position, Quaternion.identity);
                ball.GetComponent<Ball>().nodeIndex = i;
                ball.name = "ball" + i;
                ballCount++;
            }
        }

        Destroy(trigger.gameObject);

        if(ballCount > 0)
            freeze = true;
        else
            Destroy(line.gameObject);

        AvatarCharacter.SetState(AvatarCharacter.CharacterState.Afraid);
    }

    bool willLoadNewScene;
    /// <summary>
    /// Static, but it works through the scene's instance. A missing or dead character reloads, a
    /// win advances, and anything else reloads with dead set to false.
    /// </summary>
    public static void EndLevel()
    {
        if(AvatarCharacter.instance == null || AvatarCharacter.instance.IsDead())
        {
            instance.ReloadScene(true);
            return;

        }

        if (instance.hasWon)
        {
            instance.LoadNextScene();
        }
        else
        {
            instance.ReloadScene(false);
        }
    }

    void LoadNextScene()
    {
        // On the last entry of levelSortedToNested nothing is loaded.
        if (MasterFlow.currentLevel + 1 < MasterFlow.levelSortedToNested.Count)
        {
            int currentBigLevelIndex = MasterFlow.levelSortedToNested[MasterFlow.currentLevel % MasterFlow.levelSortedToNested.Count].Key;
            int nextBigLevelIndex = MasterFlow.levelSortedToNested[(MasterFlow.currentLevel + 1) % MasterFlow.levelSortedToNested.Count].Key;
            // Each entry's Key groups levels into sets, so a change of Key means this level ends
            // its set. Example: Keys 1 then 2, on a level at or past the saved max level, give a
            // medal piece because 2 is even. Key 3, or a replayed level, shows the checkpoint
            // popup instead.
            if (currentBigLevelIndex != nextBigLevelIndex)
            // this was the last of this set: there is a checkpoint so we reach after activating it
            {
                if(MasterFlow.currentLevel >= PlayerData.GetMaxLevel() && nextBigLevelIndex % 2 == 0)
                {
                    PlayerData.SetMedalPieces(PlayerData.GetMedalPieces() + 1);
                    PopUpManager.ActivateMedalPanel();
                }

                else
                {
                    PopUpManager.ActivatePopUpCheckpoint();
                }
            }

            else
            // progress as usual
            {
                MasterFlow.LoadLevel(MasterFlow.currentLevel + 1, MasterFlow.SceneTransition.Flash);
            }
        }
    }

    void ReloadScene(bool dead)
    {
        // An entry with a nonzero Value shows the lose popup; a Value of 0 reloads the same level
        // straight away.
        if (MasterFlow.levelSortedToNested[MasterFlow.currentLevel].Value != 0)
        {
            PopUpManager.ActivatePopUpLose();
        }
        else
        {
            MasterFlow.LoadLevel(MasterFlow.currentLevel, MasterFlow.SceneTransition.Flash);
        }
    }

}
