/*
 * Tracks the current level and checks each frame whether the pieces form an accepted layout. While
 * the mouse button is up, it builds a signature by joining every Shape's Status, then compares it
 * with four accepted strings for that level. On a match it shows the score screen, hides the piece
 * panel and resets the pieces. Start records the positions of the first seven children of
 * StateMachine.statePanel for ResetPosition to restore, so statePanel must already be assigned
 * when it runs. The static instance is how Shape and StateMachine reach this object.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Order matters: Status joins the entries in array order, so the accepted strings assume this
    /// exact sequence of pieces.
    /// </summary>
    public Shape[] shapes;
    public int currentLevel;
    public static Game instance;
    private Vector3[] tabInit;
    /// <summary>
    /// The number of statePanel children whose positions are saved and restored.
    /// </summary>
    public const int nbrePieces = 7;

    void Start()
    {
        instance = this;
        tabInit = new Vector3[nbrePieces];
        // tableau des positions initiales
        for (int i = 0; i < nbrePieces; i++)
        {
            // Stores world positions, so the panel needs at least seven children.
            tabInit[i] = StateMachine.statePanel.transform.GetChild(i).transform.position;
        }
    }

    public void ResetPosition()
    {

        for (int i = 0; i < nbrePieces; i++)
        {
            // Moves each piece back to the position captured in Start.
            StateMachine.statePanel.transform.GetChild(i).transform.position = tabInit[i];

            //Rotation
            for (int j = 0; j < 5; j++) // random sur le j<5
            {
                // Random.Range with integers excludes 8, so each turn adds 0 to 315 degrees in
                // 45-degree steps. Because this sits inside the outer loop, the first five
                // children get seven such turns per reset.
                StateMachine.statePanel.transform
                .GetChild(j).transform.Rotate(Vector3.forward * 45 * Random.Range(0, 8));
            }
        }
    }

    public void RestartLevel()
    {
        // currentLevel is left unchanged, so the same level is played again.
        StateMachine.stateScore.SetActive(false);
        StateMachine.statePanel.SetActive(true);
    }

    public void EscapeGame()
    {
        Application.Quit();
        Debug.Log("FINI");
    }

    /// <summary>
    /// For example, pieces reporting "1:2:0" and "3:4:7" give "1:2:0-3:4:7-". The trailing dash is
    /// part of every accepted string.
    /// </summary>
    string Status()
    {
        string status = string.Empty;
        foreach (Shape shape in shapes)
        {
            status += shape.Status() + "-";
        }
        return status;
    }

    void Update()
    {
        // Judged only while the button is released, because Shape snaps pieces to the grid then
        // and not during a drag.
        if (currentLevel == 1 && !Input.GetMouseButton(0))
        {
            // Any of the four strings counts as solved. Status is rebuilt for each comparison.
            if (Status() == "57:24:3-43:39:3-57:46:0-45:32:3-56:35:0-41:29:5-61:35:3-"
            || Status() == "57:46:5-43:39:3-57:24:6-45:32:3-56:35:0-41:29:5-61:35:3-"
            || Status() == "57:46:5-43:39:3-57:24:6-40:30:7-56:35:0-45:33:1-61:35:3-"
            || Status() == "57:24:3-43:39:3-57:46:0-40:30:7-56:35:0-45:33:1-61:35:3-")
            {
                Debug.Log("Yes!!");
                StateMachine.stateScore.SetActive(true);
                StateMachine.statePanel.SetActive(false);
                // Runs after the panel is hidden, so the next attempt starts from the saved
                // positions.
                ResetPosition();
            }
        }

        if (currentLevel == 2 && !Input.GetMouseButton(0))
        {
            if (Status() == "56:30:3-43:44:1-43:32:2-38:21:4-64:38:1-52:21:6-54:21:4-"
            || Status() == "56:30:3-43:44:1-43:32:2-51:21:0-64:38:1-37:21:2-54:21:4-"
            || Status() == "43:32:7-43:44:1-56:30:6-51:21:0-64:38:1-37:21:2-54:21:4-"
            || Status() == "43:32:7-43:44:1-56:30:6-38:21:4-64:38:1-52:21:6-54:21:4-")
            {
                Debug.Log("Yes!!");
                StateMachine.stateScore.SetActive(true);
                StateMachine.statePanel.SetActive(false);
                ResetPosition();
            }
        }

        if (currentLevel == 3 && !Input.GetMouseButton(0))
        {
            if (Status() == "52:26:5-43:43:2-51:35:1-55:12:0-41:35:0-54:4:5-35:46:2-"
            || Status() == "52:26:5-43:43:2-51:35:1-54:5:7-41:35:0-56:12:6-35:46:2-"
            || Status() == "51:35:6-43:43:2-52:26:0-54:5:7-41:35:0-56:12:6-35:46:2-"
            || Status() == "51:35:6-43:43:2-52:26:0-55:12:0-41:35:0-54:4:5-35:46:2-")
            {
                Debug.Log("Yes!!");
                StateMachine.stateScore.SetActive(true);
                StateMachine.statePanel.SetActive(false);
                ResetPosition();
            }
        }

        // Logs the current signature every frame.
        Debug.Log(Status());
    }
}
