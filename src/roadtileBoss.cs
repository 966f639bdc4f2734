/*
 * Each frame, copies playercontrollerBoss's static dead flag into this tile's animator.
 */
using UnityEngine;

public class roadtileBoss : MonoBehaviour
{
    Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        anim.SetBool("dead", playercontrollerBoss.dead);

    }
}
