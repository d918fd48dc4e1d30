/*
 * Shows or hides the game HUD from the game state, hides the whole canvas while the UI-toggle
 * input is held, drives a tooltip and handles restart and quit requests. Start registers this
 * instance on GameManager so other code can reach it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static GameManager;

public class UIManager : MonoBehaviour
{
    public GameObject[] gameUI;
    public Animator tooltipUI;
    public TextMeshProUGUI tooltipText1;
    public TextMeshProUGUI tooltipText2;
    GameManager gm;
    bool tooltipOpen = false;


    public CanvasGroup canvasGroup;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        gm.uiManager = this;
    }

    // Update is called once per frame
    void Update()
    {
        // gameUI[0] stands for the whole set, so each element is switched only on a state change
        // rather than every frame.
        if (gm.gameState == GameState.InGame && !gameUI[0].activeSelf)
        {
            foreach (var ui in gameUI)
            {
                ui.SetActive(true);
            }
        }
        else if (gm.gameState == GameState.Loading && gameUI[0].activeSelf)
        {
            foreach (var ui in gameUI)
            {
                ui.SetActive(false);
            }
        }

        // Holding the toggle hides the canvas only when not paused; letting go, or pausing, brings
        // it back at once.
        if(!gm.playerManager._isPaused && gm.characterActions.UIToggle.IsPressed)
        {
            if(canvasGroup.alpha == 1)
            {
                canvasGroup.alpha = 0;
            }
        }
        else
        {
            canvasGroup.alpha = 1f;
        }

    }

    public void OpenToolTip(string text)
    {
        tooltipOpen = true;
        // Both text fields always get the same string.
        tooltipText1.text = text;
        tooltipText2.text = text;
        tooltipUI.Play("Tooltip_Open");
    }

    public void CloseToolTip()
    {
        // Close animation plays only if a tooltip is open, so repeated closes don't replay it.
        if(tooltipOpen == true)
        {
            tooltipText1.text = "";
            tooltipText2.text = "";
            tooltipUI.Play("Tooltip_Close");
        }
        tooltipOpen = false;
    }

    public void StartIntroArea()
    {
        gm.StartIntroArea();

    }

    public void RestartTry()
    {
        // Restarts are ignored during the ending.
        if(gm.gameState != GameState.Ending)
        {
            gm.RestartTry();
        }
    }

    public void QuitGame()
    {
        // In the Loading state this quits the application; in any other state it goes back to the
        // intro area.
        if(gm.gameState == GameState.Loading)
        {
            StartCoroutine(QuitSequence());
        }
        else
        {
            StartCoroutine(StartAreaSequence());
        }
    }

    IEnumerator QuitSequence()
    {
        gm._fadeAnimator.SendEvent("Fade_In");
        gm.playerManager.PlayerMovementDisable();
        gm.playerManager.PlayerDisableInput();
        // Input and pausing are switched off so nothing can run during the two-second fade before
        // quitting.
        gm.canInput = false;
        gm.canPause = false;
        yield return new WaitForSeconds(2f);
        Debug.Log("Quit the game");
        Application.Quit();
        yield return null;
    }

    IEnumerator StartAreaSequence()
    {
        gm._fadeAnimator.SendEvent("Fade_In");
        yield return new WaitForSeconds(2f);
        gm.StartIntroArea();
        gm._fadeAnimator.SendEvent("Fade_Out");
        yield return null;
    }
}
