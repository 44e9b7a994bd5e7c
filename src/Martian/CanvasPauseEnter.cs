/*
 * Shows a pause panel one frame after start and hides it on the next left click; each time it is
 * shown, the current entity's gun is reset when a client exists.
 */
using System.Collections;
using System.Collections.Generic;
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Martian
{

public class CanvasPauseEnter : MonoBehaviour
{
    public GameObject pausePanel;

    bool isVisible;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Init());
    }

    System.Collections.IEnumerator Init()
    {
        // Showing the panel is deferred to the end of the first frame, after that frame's Start
        // calls have run.
        yield return new WaitForEndOfFrame();
        SetVisible(true);
    }

    public void SetVisible(bool isVisible)
    {
        this.isVisible = isVisible;
        if (isVisible)
        {
            if (Game.s.hasClient)
            {
                if (Game.s.client.curEntity.gun)
                {
                    Game.s.client.curEntity.gun.reset();
                }
            }
        }
        // setCursor receives the same flag as the panel's active state, both when showing and when
        // hiding.
        Game.s.setCursor(isVisible);
        pausePanel.SetActive(isVisible);
    }

    // Update is called once per frame
    void Update()
    {
        if (isVisible)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SetVisible(false);
            }
        }
    }
}

}
