/*
 * Keeps two beanstalk segments stacked 16 units apart. Awake places one at the prefab's position
 * with materials[0] and one above it. LateUpdate, unless paused, replaces the lower one once its y
 * reaches -16, treating the upper as the new lower and placing a fresh one 16 above it.
 */
using UnityEngine;

public class RoadCreate : MonoBehaviour {
    public Transform beanstalkPrefab;
    public Material[] materials;
    private Transform objectUp;
    private Transform objectDown;
    private bool paused;

    void OnPauseGame() {
        paused = true;
    }
	
    void OnResumeGame() {
        paused = false;
    }
    
    void Awake()
    {
        Vector3 v = beanstalkPrefab.position;
        objectDown = Instantiate(beanstalkPrefab, v, beanstalkPrefab.rotation) as Transform;
        objectDown.renderer.material = materials[0];
        v.y  += 16;
        objectUp = Instantiate(beanstalkPrefab, v, beanstalkPrefab.rotation) as Transform;
    }

    void LateUpdate()
    {
	if (paused) return;
        if (objectDown.position.y <= -16)
        {
            DestroyObject(objectDown.gameObject);
            objectDown = objectUp;
            Vector3 v2 = objectDown.position;
            v2.y += 16;
            objectUp = Instantiate(beanstalkPrefab, v2, objectDown.rotation) as Transform;
            // Random.Range with ints excludes the top value, so indices run 0 to 2 and materials
            // needs three entries.
            objectUp.renderer.material = materials[Random.Range(0,3)];
        }
     }
}
