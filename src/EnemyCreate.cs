/*
 * Spawns obstacles from a coroutine started in Awake. After a 4-second delay, and then every
 * 3/slidingSpeed seconds unless paused, it drops one 6 units above a random point on a 1.1-unit
 * circle around the prefab, using the second prefab with chance probSecondObstacle. With chance
 * probTwoObstacles, a copy of the first prefab also appears at that point with x and z negated.
 * Update raises that chance while unpaused.
 */
using UnityEngine;
using System.Collections;

public class EnemyCreate : MonoBehaviour {
    public Transform enemyPrefab;
    public Transform enemyPrefab2;
    private bool paused;
    public float probTwoObstacles = 0.1f;
    public float probSecondObstacle = 0.1f;

    void OnPauseGame() {
	paused = true;
    }
	
    void OnResumeGame() {
	paused = false;
    }

    IEnumerator CreateEnemy() {

	yield return new WaitForSeconds(4.0f);
        while (true) {
            yield return new WaitForSeconds(3.0f/GameValues.slidingSpeed);
	    if (paused) continue;

            Vector3 position = enemyPrefab.position;
    
            int sign = Random.Range (0,2);
            if (sign == 0)
                sign = -1;
    
            float distanceFromCenter = 1.1f; // asteroid cube
            float i = Random.Range(0, 2.0f * distanceFromCenter) - distanceFromCenter;
            position.y += 6.0f;
            position.z += i;
            position.x += Mathf.Sqrt( distanceFromCenter * distanceFromCenter - i*i ) * sign;
            Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(-position.z, position.x) * Mathf.Rad2Deg, Vector3.up);
    
            GameObject enemy =  Instantiate((probSecondObstacle > Random.Range (0f,1f)) ? enemyPrefab2.gameObject:
					    enemyPrefab.gameObject, position, rotation) as GameObject;
            enemy.transform.Rotate(180, 270, 90, Space.Self);
	    
	    if (probTwoObstacles > Random.Range (0f,1f)) {
		    position.z *= -1; position.x *= -1;
		    GameObject enemy2 =  Instantiate(enemyPrefab.gameObject, position, rotation) as GameObject;
		    enemy2.transform.Rotate(180, 90, 90, Space.Self);
	    }
        }
    }
    
    
    void Awake() {
        StartCoroutine(CreateEnemy());
    }

    void Update()
    {
	    if (paused) return;
	    // The chance grows by 1/300 per second, so from 0.1 the 0.5 cap is reached after about 120
	    // unpaused seconds.
	    if (probTwoObstacles < 0.5f)
		    probTwoObstacles += Time.deltaTime / 300f;
    }
}
