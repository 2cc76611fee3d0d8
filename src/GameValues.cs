/*
 * Holds game state that the other scripts share as static fields. Init restores the per-run values
 * but leaves soundEnabled and both steering rates as they are.
 */
using UnityEngine;
public class GameValues : MonoBehaviour {
	
    public static bool gameOver;
    public static bool shieldActivated;
    public static int accelerationDegree = 400;
    public static int keyDegree = 200;
    public static float slidingSpeed = 4.0f;
    public static bool soundEnabled = true;

    public static void Init() {
        // maintain the value of soundEnabled
        gameOver = false;
        slidingSpeed = 4.0f;
        shieldActivated = false;
    }
}
