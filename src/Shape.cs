using System.Collections.Generic;
using UnityEngine;

[SelectionBase]
public class Shape : MonoBehaviour
{
    /// <summary>
    /// Screen-space bounds, refreshed on every press so that a moved piece is hit-tested where it
    /// is now.
    /// </summary>
    private Rect rect;
    private bool moving;
    private Vector3 previousPosition = Vector3.zero;

    //double click
    private float t1 = -1f;

    // un objet, une forme, une pièce
    // 3 offsets pour les 3 niveaux
    public Vector3 offset1 = Vector3.zero;
    public Vector3 offset2 = Vector3.zero;
    public Vector3 offset3 = Vector3.zero;

    //ROTATION 
    public enum modeRotation { AddDegres, SetAngle };
    public modeRotation ModeRotation = modeRotation.AddDegres;
    public int DegresIncrement = 45; // +45°
    public List<int> RotationAutorisee = new List<int>() ;// {0, 45, 90, 135}

    /// <summary>
    /// Used only in SetAngle mode; RotationAutorisee must not be empty, or indexing it fails.
    /// </summary>
    private int etatRotation; // etat de la rotation : index de la liste RotationAutorisée


    void Start()
    {
        // Le rectangle, par rapport à l'écran
        rect = GetComponent<RectTransform>().GetScreenRect();
    }

    void Update()
    {
        //debut du drag and drop
        if (Input.GetMouseButtonDown(0))
        {
            rect = GetComponent<RectTransform>().GetScreenRect();
            if (rect.Contains(Input.mousePosition))
            {
                moving = true;
                // double click - rotation singulière
                // le temps depuis le premier click est < 0.3f
                if (Time.time - t1 < 0.3f)
                {
                    Debug.Log(Time.time - t1);
                    switch (ModeRotation)
                    {
                        case modeRotation.SetAngle:
                            {
                                etatRotation++; // tourne sur elle-même
                                // Wraps round, so with four angles the index runs 0,1,2,3,0.
                                if (etatRotation >= RotationAutorisee.Count) // retour à 0
                                {
                                    etatRotation = 0;
                                }
                                transform.localRotation = Quaternion.Euler(0, 0, RotationAutorisee[etatRotation]);
                            } break;
                        case modeRotation.AddDegres: transform.Rotate(Vector3.forward * DegresIncrement); break;

                    }
                }
                // Stamped on every press inside the piece, so a third quick click rotates again.
                t1 = Time.time;
            }
        }
        if (!Input.GetMouseButton(0))
        {
            moving = false;
            //accrochage des pièces sur la grille
            if (Game.instance.currentLevel == 1)
            {
                // Snaps to the 20-unit grid, then adds this level's offset so pieces with uneven
                // sizes line up.
                transform.position = new Vector3((StateMachine.Snap(transform.position.x)) + offset1.x, (StateMachine.Snap(transform.position.y)) + offset1.y, StateMachine.Snap(transform.position.z));
            }
            else if (Game.instance.currentLevel == 2)
            {
                transform.position = new Vector3((StateMachine.Snap(transform.position.x)) + offset2.x, (StateMachine.Snap(transform.position.y)) + offset2.y, StateMachine.Snap(transform.position.z));
            }
            else if (Game.instance.currentLevel == 3)
            {
                transform.position = new Vector3((StateMachine.Snap(transform.position.x)) + offset3.x, (StateMachine.Snap(transform.position.y)) + offset3.y, StateMachine.Snap(transform.position.z));
            }
        }

        // A zero previousPosition is taken to mean "no previous frame" and skips the move; a
        // cursor exactly at the origin is skipped too.
        if (moving && previousPosition != Vector3.zero)
        {
            transform.position += Input.mousePosition - previousPosition;
        }

        // Updated every frame even when not dragging, so the first drag step only covers movement
        // since the last frame.
        previousPosition = Input.mousePosition;
    }

    public string Status()
    {
        // Grid cell of the snapped position; for example x 1130 snaps to 1130 and gives cell 56.
        int x = (int)(StateMachine.Snap(transform.position.x) / StateMachine.SNAP_VALUE);
        int y = (int)(StateMachine.Snap(transform.position.y) / StateMachine.SNAP_VALUE);
        // Rounds the z angle to the nearest 45-degree step from 0 to 7; for example 100 degrees
        // gives (100+22.5)/45 = 2.72, so 2, and an angle just under 360 gives 0.
        int rot = (int)((transform.localRotation.eulerAngles.z + 22.5f) / 45) % 8;
        return x + ":" + y + ":" + rot;
    }
}
