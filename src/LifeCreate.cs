/*
 * Spawns life pickups from a coroutine started in Awake. After 0.75 seconds, and then every
 * 80/slidingSpeed seconds (20 s at the starting speed of 4) unless paused, it places one on a
 * 1.2-unit circle around the prefab's x-z position, turned about y by atan2(x, z) of that point.
 */
using UnityEngine;
using System.Collections;

public class LifeCreate : MonoBehaviour {
    public Transform lifePrefab;
    private bool paused;

    void OnPauseGame() {
        paused = true;
    }
	
    void OnResumeGame() {
        paused = false;
    }

    IEnumerator CreateLife() {
	yield return new WaitForSeconds (0.75f);
        while (true) {
            // The interval is read on each pass, so higher speed shortens it, and paused passes
            // still wait out the full interval.
            yield return new WaitForSeconds(80.0f/GameValues.slidingSpeed);
            if (paused) continue;
            Vector3 position = lifePrefab.position; 
            int sign = Random.Range (0,2);
            if (sign == 0)
                sign = -1;
            
            float distanceFromCenter = 1.2f; // asteroid cube
            float i = Random.Range(0, 2.0f * distanceFromCenter) - distanceFromCenter;
            position.z += i;
            position.x += Mathf.Sqrt( distanceFromCenter * distanceFromCenter - i*i ) * sign;
            Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(position.x, position.z) * Mathf.Rad2Deg, Vector3.up);
            
            Instantiate(lifePrefab, position, rotation);
        }
    }
	
    void Awake() {
        StartCoroutine(CreateLife());
    }
}
