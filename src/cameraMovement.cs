/*
 * Each frame places the camera between the followed transform and the world point under the mouse,
 * one off-th of the way toward the cursor.
 */
using UnityEngine;

public class cameraMovement : MonoBehaviour
{




    public float off = 4f;

    private Vector3 player;
    private Vector3 cursor;
    public Transform followT;
    private Vector2 center;

    private void Start()
    {
        center = new Vector2(Screen.width / 2, Screen.height / 2);
        getPositions();
    }



    private void Update()
    {
        getPositions();

        setCameraPosition();

    }



    

    private void getPositions()
    {
        // Once followT is gone, the stored positions stop updating and the camera stays where it
        // was.
        if (followT != null)
        {
            cursor = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            player = followT.position;
        }
    }

    private void setCameraPosition()
    {
        // With off 4, player (0,0) and cursor (8,4), the camera goes to (2,1).
        Vector3 newPos = player+((cursor-player) / off);
        newPos.z = -10;
        transform.localPosition = newPos;
    }

}
