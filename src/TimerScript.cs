using TMPro;
using UnityEngine;

public class TimerScript : MonoBehaviour
{
    GameManager gm;
    public TextMeshProUGUI timerText;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the GameManager's formatted time string on every frame.
        timerText.text = gm.currentTimeString;
    }
}
