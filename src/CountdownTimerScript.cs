using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CountdownTimerScript : MonoBehaviour
{
    GameManager gm;
    public TextMeshProUGUI timerText;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        // The timer lives in GameManager, so each Start of this script resets it to 600.
        SetTimer(600f);
    }

    // Update is called once per frame
    void Update()
    {
        timerText.text = gm.currentTimerString;
    }

    public void SetTimer(float time)
    {
        gm.currentTimer = time;
    }


}
