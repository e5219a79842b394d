/*
 * Spawns interactables of random type along the top edge of the screen at a fixed interval.
 * Deactivated objects are reused from a queue before any new one is instantiated. Active objects
 * are kept oldest first, and once more than spawnCap are live, the oldest goes back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {
    Queue<GameObject> inactiveInteractables;
    public GameObject interactablePrefab;
    public List<InteractableTypeObject> types;

    [Header("Amount of time between spawning objects"), Range(0, 5)]
    public float baseSpawnRate;
    float spawnTimer;
    public float maxHeight;
    public int spawnCap;

    List<GameObject> currentActive;
    Vector2 spawnPosition;

    public static ObjectPool inst;

    void Awake() {
        if (inst == null) {
            inst = this;
        }
        inactiveInteractables = new Queue<GameObject>();
        currentActive = new List<GameObject>();
        StartCoroutine("SpawnSystem");
    }

    /// <summary>
    /// baseSpawnRate is read again every cycle, so a change takes effect from the next spawn.
    /// Spawning stops once the top of the view in world space reaches maxHeight.
    /// </summary>
    IEnumerator SpawnSystem() {
        while (true) {
            spawnTimer = baseSpawnRate;
            yield return new WaitForSeconds(spawnTimer);
            float xPos = Random.Range(0, Screen.width);
            spawnPosition = Camera.main.ScreenToWorldPoint(new Vector3(xPos, Screen.height, 1));
            if (spawnPosition.y < maxHeight) {
                GameObject newInteractable;
                // Pooled objects sit under the pool at zero scale, so the parent and prefab scale
                // are restored before placing.
                if (inactiveInteractables.Count > 0) {
                    newInteractable = inactiveInteractables.Dequeue();
                    newInteractable.SetActive(true);
                    newInteractable.transform.SetParent(null);
                    newInteractable.transform.localScale = interactablePrefab.transform.localScale;
                    newInteractable.transform.position = spawnPosition;
                } else {
                    newInteractable = Instantiate(interactablePrefab, spawnPosition, Quaternion.identity);
                }
                Interactable newBehaviour = newInteractable.GetComponentInChildren<Interactable>();
                // The types list must not be empty. The int overload of Random.Range excludes its
                // upper bound, so any listed type can be picked.
                newBehaviour.type = types[Random.Range(0, types.Count)];
                newBehaviour.Init();
                currentActive.Add(newInteractable);
                // Example: with spawnCap 10, the eleventh live object sends the first one back to
                // the pool.
                if (currentActive.Count > spawnCap) {
                    DeactivateObject(currentActive[0]);
                }               
            }
            yield return null;
        }
    }

    /// <summary>
    /// Zero scale and the pool as parent mark the object as stored, and the queue hands objects out
    /// again in first-in, first-out order.
    /// </summary>
    public void DeactivateObject(GameObject obj) {
        currentActive.Remove(obj);
        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.zero;
        obj.SetActive(false);
        inactiveInteractables.Enqueue(obj);
    }
}
