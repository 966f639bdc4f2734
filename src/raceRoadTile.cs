/*
 * Each frame, copies the race car's static dead, rewarded and race-started flags into this tile's
 * animator, and wraps the tile around horizontally.
 */
using UnityEngine;

public class raceRoadTile : MonoBehaviour
{
    Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        anim.SetBool("dead", playerRaceCarScript.dead);
        anim.SetBool("stopped", playerRaceCarScript.rewarded);
        anim.SetBool("started", playerRaceCarScript.raceStarted);

        //CODIGO PARA ROTAÇÃO
        if (transform.position.x < -7)
            {
            float yReset = transform.position.y;
            // Past x -7 the tile jumps to x 11.2, keeping its height and zeroing z.
            transform.position = new Vector3 (11.2f, yReset, 0);
            }
    }
}
