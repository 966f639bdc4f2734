using UnityEngine;

public class playerRaceCarScript : MonoBehaviour
{
    // The race state that raceRoadTile mirrors into its animator.
    public static bool dead;
    public static bool rewarded;
    public static bool raceStarted;
}
