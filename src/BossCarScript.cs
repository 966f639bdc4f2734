using UnityEngine;

public class BossCarScript : MonoBehaviour
{
    // Static, so playercontrollerBoss can read it; Start fills it again for each boss run.
    public static int bossHealth;

    void Start()
    {
        bossHealth = 3;
    }

    // Each contact with the player's car takes one health, down to 0.
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && bossHealth > 0)
        {
            bossHealth--;
        }
    }
}
