/*
 * Each frame, copies playercontroller's static dead flag into this tile's animator.
 */
using UnityEngine;

public class roadtile : MonoBehaviour
{
    Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>(); 
    }
    
    void Update()
    {
        anim.SetBool("dead", playercontroller.dead);

    }
}
