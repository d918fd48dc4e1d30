/*
 * A column that breaks in stages. Each ColumnHit removes one HP. When HP runs out, it refills, the
 * stage advances, and only the part matching the new stage stays active, with particles and a
 * sound. The global "Respawn" event restores stage 0 and full HP.
 */
using UnityEngine;

public class Obstacle_Column_Destructable : MonoBehaviour
{
    public GameObject[] parts;
    public int maxHP = 10;
    private int currentHP = 10;

    private int destructStage = 0;

    public ParticleSystem partSys;

    public AudioClip clip;
    public float volume = 1f;
    public float pitch = 1f;

    private GameManager gm;

    private void OnEnable() {
        EventManager.StartListening("Respawn", ResetColumns);
    }

    private void OnDisable() {
        EventManager.StopListening("Respawn", ResetColumns);
    }


    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        currentHP = maxHP;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ColumnHit() {
        // With maxHP 10, the tenth hit moves the column from stage 0 to stage 1, and the twentieth
        // moves it to stage 2.
        currentHP -= 1;
        if (currentHP <= 0) {
            currentHP = maxHP;
            destructStage++;
            DestroyColumn();
            
        }
    }

    void DestroyColumn() {
        for (int i = 0; i < parts.Length; i++) {
            // The stage index maps directly onto parts. Once destructStage passes the last index,
            // every part is switched off.
            if (destructStage == i) {
                parts[i].SetActive(true);
            }
            else {
                parts[i].SetActive(false);
            }

        }

        partSys.Play();
        gm.audioManager.PlayPositioned(clip,transform.position,volume,pitch);
    }

    void ResetColumns() {
        currentHP = maxHP;
        destructStage = 0;
        // The reset expects at least three parts, with part 0 as the intact column.
        parts[0].SetActive(true);
        parts[1].SetActive(false);
        parts[2].SetActive(false);
    }




}
