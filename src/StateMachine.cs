/*
 * Switches between the game's screens and provides the grid snapping used by the pieces. SetState
 * finds the STATE whose enum name equals the given string and activates only that screen's
 * GameObject. Level states also re-enable the piece panel and set Game.instance.currentLevel.
 * Start fills the static stateScore and statePanel from canvas children, so Game and Shape can
 * reach them, then opens MENU.
 */
using UnityEngine;

public enum STATE
{
    /// <summary>
    /// COUNT is the loop bound in SetState, not a screen.
    /// </summary>
    MENU, PLAY, SCORE, LEVEL1, LEVEL2, LEVEL3, CREDITS, PANEL, SETTINGS, TUTO, COUNT
}

public class StateMachine : MonoBehaviour
{
    // un snap, un magnétisme
    public const float SNAP_VALUE = 20.0f;
    private STATE state;

    public GameObject statePlay;// les gameObjects des états
    public GameObject stateMenu;
    /// <summary>
    /// Static and filled in Start from the canvas, not from the inspector.
    /// </summary>
    public static GameObject stateScore;
    public GameObject stateLevel1;
    public GameObject stateLevel2;
    public GameObject stateLevel3;
    public GameObject stateCredits;
    public static GameObject statePanel;
    public float result;
    public GameObject stateSettings;
    public GameObject stateTuto;
    public GameObject canvas;


    // Gére l'affichage des menus
    public void SetState(string stateStr)
    {
        // The name match is case-sensitive: "LEVEL2" selects STATE.LEVEL2, while "level2" or
        // "COUNT" falls through to the error log.
        for (STATE s = STATE.MENU; s < STATE.COUNT; s++) // compteur qui permet de boucler sur les états
        {
            if (s.ToString() == stateStr)
            {
                state = s;
                statePlay.SetActive(state == STATE.PLAY);
                stateMenu.SetActive(state == STATE.MENU);
                stateScore.SetActive(state == STATE.SCORE);
                stateLevel1.SetActive(state == STATE.LEVEL1); //compare des bool
                stateLevel2.SetActive(state == STATE.LEVEL2);
                stateLevel3.SetActive(state == STATE.LEVEL3);
                stateCredits.SetActive(state == STATE.CREDITS);
                // This turns the panel off for every state except PANEL, so the level branches
                // below switch it back on.
                statePanel.SetActive(state == STATE.PANEL);
                stateSettings.SetActive(state == STATE.SETTINGS);
                stateTuto.SetActive(state == STATE.TUTO);

                if (state == STATE.LEVEL1)
                {
                    statePanel.SetActive(true);
                    // Game reads this value to choose which accepted strings to test, and Shape
                    // reads it to choose which offset to apply when snapping.
                    Game.instance.currentLevel = 1;

                }
                if (state == STATE.LEVEL2)
                {
                    statePanel.SetActive(true);
                    Game.instance.currentLevel = 2;
                }
                if (state == STATE.LEVEL3)
                {
                    statePanel.SetActive(true);
                    Game.instance.currentLevel = 3;
                }
                // Returning here means the error below is logged only when no state matched.
                return;
            }
        }

        Debug.LogError("Invalid State: " + stateStr);

    }

    private void Start()
    {
        Debug.Log("Tests");
        // Self-check logs: 10 and 12 snap to 10, 38 snaps to 30 and 9 snaps to 10.
        result = Snap(10.0f);
        Debug.Log("Snap(10.0f) = " + result);

        result = Snap(12.0f);
        Debug.Log("Snap(12.0f) = " + result);

        result = Snap(38.0f);
        Debug.Log("Snap(38.0f) = " + result);

        result = Snap(9.0f);
        Debug.Log("Snap(9.0f) = " + result);

        // Depends on the canvas child order, using the eighth and ninth children. This must run
        // before SetState, which toggles both.
        stateScore = canvas.transform.GetChild(7).gameObject;
        statePanel = canvas.transform.GetChild(8).gameObject;
        SetState("MENU");
    }

    void Update()
    {
    }

    /// <summary>
    /// Maps a value to 10 plus the multiple of 20 reached by truncating toward zero. For example,
    /// 38 % 20 = 18 gives 38 - 18 + 10 = 30. C# keeps the sign in %, so -5 gives -5 + 5 + 10 = 10
    /// and -25 gives -10.
    /// </summary>
    public static float Snap(float value)
    {
        float reste = value % SNAP_VALUE;
        return value - reste + 10.0f;

    }
}
