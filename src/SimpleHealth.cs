/*
 * Shows a health bar that faces the main camera, appears when health changes and hides itself
 * after two seconds without updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleHealth : MonoBehaviour
{
    public Transform healthbarTF;
    public Text healthTxt;
    private float timeOfLastUpdate;
    private bool isVisible;
    private Camera cam;
    private CanvasGroup canvasGroup;
    private float visibleTime = 2.0f;

    void Awake ()
    {
        cam = Camera.main;
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
    }


    public void UpdateHealth ( float newHealth )
    {
        // Treats health as a value on a 0 to 100 scale, so a health of 75 gives an x-scale of
        // 0.75.
        var newScale = newHealth / 100f;
        healthbarTF.localScale = healthbarTF.localScale.newX(newScale);

        if ( healthTxt )
        {
            healthTxt.text = Mathf.RoundToInt(newHealth).ToString();
        }

        isVisible = true;
        canvasGroup.alpha = 1;
        timeOfLastUpdate = Time.time;
    }
    

    // Needed for LookAt and Rotate
    private void LateUpdate ()
    {
        transform.LookAt ( cam.transform.position );
        transform.Rotate ( 0, 180, 0 );
        
        // Hides the bar only while it is visible and once more than visibleTime seconds have
        // passed since the last UpdateHealth call.
        if ( isVisible && Time.time - timeOfLastUpdate > visibleTime )
        {
            canvasGroup.alpha = 0;
            isVisible = false;
        }
    }
}
