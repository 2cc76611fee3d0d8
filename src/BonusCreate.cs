/*
 * Spawns coins repeatedly from a coroutine started in Awake. Every 3/slidingSpeed seconds, unless
 * paused, it places one on a 1.2-unit circle around the prefab's x-z position, turned about y by
 * the angle atan2(x, z) of that point.
 */
using UnityEngine;
using System.Collections;

public class BonusCreate : MonoBehaviour
{

    public Transform coinPrefab;
    private bool paused;

    void OnPauseGame() {
	paused = true;
    }
	
    void OnResumeGame() {
	paused = false;
    }

    IEnumerator CreateBonus() {
        while (true) {
            yield return new WaitForSeconds(3.0f/GameValues.slidingSpeed);
	    if (paused) continue;

            Vector3 position = coinPrefab.position; 

            int sign = Random.Range (0,2);
            if (sign == 0)
                sign = -1;

            float distanceFromCenter = 1.2f; // asteroid cube
            // i is the z offset in -1.2..1.2, and x gets the matching circle leg. For example, i =
            // 0.72 gives x = ±0.96.
            float i = Random.Range(0, 2.0f * distanceFromCenter) - distanceFromCenter;
            position.z += i;
            position.x += Mathf.Sqrt( distanceFromCenter * distanceFromCenter - i*i ) * sign;
            Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(position.x, position.z) * Mathf.Rad2Deg, Vector3.up);

            Instantiate(coinPrefab.gameObject, position, rotation);
        }
    }	
	
    void Awake() {
        StartCoroutine(CreateBonus());
    }
}
