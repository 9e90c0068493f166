/*
 * Activates the app object once, on the first frame where Time.time exceeds Context.timeStartGame
 * by more than timeToShowAppPromotion seconds; isLoadApp stops it from firing again.
 */
using UnityEngine;

public class LoadAppController : MonoBehaviour {

    private bool isLoadApp;
    public float timeToShowAppPromotion;
    public GameObject app;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLoadApp)
        {
            if (Time.time - Context.timeStartGame > timeToShowAppPromotion)
            {
                isLoadApp = true;
                app.SetActive(true);
            }
        }
    }
}
