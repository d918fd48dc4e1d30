/*
 * Handles a submenu panel: on enable it selects a default element for keyboard or gamepad
 * navigation, and Cancel swaps back to returnMenu through the MenuScript, which is taken from a
 * parent object if none is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_Submenu : MonoBehaviour
{

    public GameObject defaultSelect;
    public MenuScript menuScript;
    public GameObject returnMenu;
    GameObject nullObj;

    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        if (!menuScript)
        {
            menuScript = GetComponentInParent<MenuScript>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Without a returnMenu, Cancel does nothing here.
        if (gm.characterActions.Cancel.WasPressed && returnMenu)
        {
            menuScript.MenuSwapTo(returnMenu);
        }
    }

    private void OnEnable()
    {
        StartCoroutine(WaitToSelect());
    }

    void ForceSelectGameObject(GameObject gameObject)
    {
        // Clearing first makes the later call apply even when this object is already selected,
        // instead of being skipped as unchanged.
        if(EventSystem.current.currentSelectedGameObject == gameObject)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }

        EventSystem.current.SetSelectedGameObject(gameObject);
    }

    IEnumerator WaitToSelect()
    {
        // Waits two end-of-frames after enabling before selecting, so the panel is fully active
        // first.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ForceSelectGameObject(defaultSelect);
        yield return null;
    }
}
