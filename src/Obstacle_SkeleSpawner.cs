/*
 * Manages a fixed set of skeletons. Their positions are recorded in Awake, and ActivateSkellies
 * switches them all on. The global "Respawn" event hides each skeleton, moves it back to its
 * recorded position and calls its RespawnSkele.
 */
using System.Collections.Generic;
using UnityEngine;

public class Obstacle_SkeleSpawner : MonoBehaviour
{

    GameManager gm;

    public GameObject[] skeletons;
    public List<Vector3> startPositions;

    void Awake() {
        // Awake runs before any Start or Update, so the positions recorded are the ones the
        // skeletons have when the scene loads.
        GetPositions();
    }

    private void Start() {
        gm = GameManager.Instance;
    }

    private void OnEnable() {
        EventManager.StartListening("Respawn", ResetSkellies);
    }

    private void OnDisable() {
        EventManager.StopListening("Respawn", ResetSkellies);
    }

    private void GetPositions() {
        int i = 0;
        startPositions = new List<Vector3>();
        foreach (GameObject skelly in skeletons) {
            startPositions.Add(skeletons[i].transform.position);
            i++;
        }
    }

    
    void ResetSkellies() {
        int i = 0;

        Debug.Log("The boys went home");

        // The index pairs skeletons[i] with startPositions[i], so the skeletons array must not
        // change after Awake.
        foreach (GameObject skelly in skeletons) {
            skelly.SetActive(false);
            skelly.transform.position = startPositions[i];
            skelly.GetComponent<SkeletonScript>().RespawnSkele();
            i++;
        }
    }

    public void ActivateSkellies() {
        int i = 0;
        foreach (GameObject skelly in skeletons) {
            skelly.SetActive(true);
            i++;
        }
    }

}
