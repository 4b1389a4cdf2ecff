/*
 * Mission-map controller on the main camera. Start picks the hint text from
 * GameManager.menuHintStatus, showing an interstitial after a win or death, then clears the
 * status. Update pans toward a clicked icon, sends clicks and taps by raycast to UIElement
 * components, applies touch-drag scrolling with inertia, and clamps the camera to the map bounds.
 * After openGame sets disableEvents, Update only shows the loading screen and returns early while
 * the scene loads.
 */
using UnityEngine;

public class MenuUIController : MonoBehaviour {


    public GameObject loadingScreen;
    public TextMesh hintText;
    public TextMesh levelText;
    public string defaultHintText;
    public string winHintText;
    public string deathHintText;

    /// <summary>
    /// Screen aspect ratio, used to widen the horizontal bound.
    /// </summary>
    private float resolution;

    private Vector3 iconClickPosition;
    private bool goToIconClickPosition;
    public float followSpeed = 0.05f;

    public float sensetivity = 3;
    public float inertionFactor = 5;
    private Vector3 scrollerVector = Vector3.zero;
    /// <summary>
    /// The camera y stays within ±0.93, and x within ±0.93 × 1.85 × aspect. For a 16:9 screen that
    /// is about ±3.06.
    /// </summary>
    private float verticalHalfSize = 0.93f;
    private float mapResolution = 1.85f;

    void Start()
    {
        if (vp_TimeUtility.Paused)
        {
            vp_TimeUtility.Paused = false;
        }

        // Casts to float first so the aspect ratio is not truncated by integer division.
        resolution = (float) Screen.width / Screen.height;

        if (GameManager.instance.menuHintStatus == "win")
        {
            hintText.text = winHintText;
			NativeScript.loadAndShowInterstitial();

        } else if (GameManager.instance.menuHintStatus == "death")
        {
            hintText.text = deathHintText;
			NativeScript.loadAndShowInterstitial();
        } else
        {
            hintText.text = defaultHintText;
        }
        // Emptied so that a later entry to the menu shows the default hint unless a game sets the
        // status again.
        GameManager.instance.menuHintStatus = string.Empty;

        levelText.text = "Level: " + PlayerModel.instance.getAchievedLevel();

        loadingScreen.SetActive(false);
        // The static flag outlives the scene, so it is reset here when the menu loads again.
        disableEvents = false;
    }

    

    private static bool disableEvents = false;

    void Update()
    {
        // The target is clamped to the same bounds as manual scrolling; its other axis stays.
        if (goToIconClickPosition)
        {
            if (iconClickPosition.x < -verticalHalfSize*mapResolution*resolution) iconClickPosition = new Vector3(-verticalHalfSize*mapResolution*resolution, iconClickPosition.y, transform.position.z);

            if (iconClickPosition.x > verticalHalfSize*mapResolution*resolution) iconClickPosition = new Vector3(verticalHalfSize*mapResolution*resolution, iconClickPosition.y, transform.position.z);

            if (iconClickPosition.y > verticalHalfSize) iconClickPosition = new Vector3(iconClickPosition.x, verticalHalfSize, transform.position.z);

            if (iconClickPosition.y < -verticalHalfSize) iconClickPosition = new Vector3(iconClickPosition.x, -verticalHalfSize, transform.position.z);


            // The interpolation factor is deltaTime × followSpeed × 100; at 60 fps with
            // followSpeed 0.05, each frame covers about 8% of the remaining distance.
            transform.position = Vector3.Lerp(transform.position, iconClickPosition, Time.deltaTime*followSpeed*100);

            // Unity's Vector3 == compares approximately, so the pan stops once the camera is
            // within a tiny distance of the target.
            if (transform.position == iconClickPosition) goToIconClickPosition = false;
        }

        if (disableEvents)
        {
            // The activeSelf check makes this block run once per load. Random.Range(0, 100)
            // returns 0 to 99, so about one load in ten shows an interstitial, and only once level
            // 0, 1 or 2 has been passed.
            if (!loadingScreen.activeSelf)
            {
                loadingScreen.SetActive(true);
                if (UnityEngine.Random.Range(0, 100) < 10)
                {
                    if (PlayerModel.instance.isLevelPassed(0) || PlayerModel.instance.isLevelPassed(1) ||
                        PlayerModel.instance.isLevelPassed(2))
                    {
                        NativeScript.loadAndShowInterstitial();
                    }
                }
            }
            return;
        }


        Ray ray = new Ray();
        bool haveClick = false;

        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            haveClick = true;
        }

        // If a mouse click and a touch begin in the same frame, the touch ray replaces the mouse
        // ray.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                haveClick = true;
            }
        }

        if (haveClick)
        {
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                try
                {
                    // An object without UIElement makes GetComponent return null and Click throw,
                    // so the catch closes all popups. A tap on any such collider therefore
                    // dismisses them.
                    hit.collider.gameObject.GetComponent<UIElement>().Click();
                }
                catch (System.Exception)
                {
                    closeAllPopups();
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The drag accumulates into a velocity scaled by sensetivity, and that velocity
                // keeps moving the camera after the finger stops.
                scrollerVector.x += Input.GetTouch(0).deltaPosition.x*sensetivity;
                scrollerVector.y += Input.GetTouch(0).deltaPosition.y*sensetivity;
            }
        }

        // The camera moves opposite to the drag, at the slower factor deltaTime × followSpeed.
        transform.position = Vector3.Lerp(transform.position,
            new Vector3(transform.position.x - scrollerVector.x, transform.position.y - scrollerVector.y, transform.position.z),
            Time.deltaTime*followSpeed);

        // The inertia decays toward zero by deltaTime × inertionFactor of its value each frame.
        if (scrollerVector.x != 0) scrollerVector.x = Mathf.Lerp(scrollerVector.x, 0, Time.deltaTime*inertionFactor);
        if (scrollerVector.y != 0) scrollerVector.y = Mathf.Lerp(scrollerVector.y, 0, Time.deltaTime*inertionFactor);

        // The same bounds as the icon target are applied after scrolling, so neither path can
        // leave the map.
        if (transform.position.x < -verticalHalfSize * mapResolution * resolution) transform.position = new Vector3(-verticalHalfSize * mapResolution * resolution, transform.position.y, transform.position.z);

        if (transform.position.x > verticalHalfSize * mapResolution * resolution) transform.position = new Vector3(verticalHalfSize * mapResolution * resolution, transform.position.y, transform.position.z);

        if (transform.position.y > verticalHalfSize) transform.position = new Vector3(transform.position.x, verticalHalfSize, transform.position.z);

        if (transform.position.y < -verticalHalfSize) transform.position = new Vector3(transform.position.x, -verticalHalfSize, transform.position.z);
    }

    public static void closeAllPopups()
    {
        // FindGameObjectsWithTag returns only active objects, which are the only ones that need
        // hiding.
        GameObject[] popupList = GameObject.FindGameObjectsWithTag("MissionPopup");
        foreach (GameObject popup in popupList)
        {
            popup.SetActive(false);
        }
    }

    /// <summary>
    /// Closes every mission popup except currentPopup, so the clicked icon can toggle its own popup
    /// afterwards.
    /// </summary>
    public static void closeAllPopups(GameObject currentPopup)
    {
        GameObject[] popupList = GameObject.FindGameObjectsWithTag("MissionPopup");
        foreach (GameObject popup in popupList)
        {
            if (popup != currentPopup)
                popup.SetActive(false);
        }
    }

    public static void openGame(string name, int level)
    {
        // Blocks input at once; the loading screen appears on the next Update, and the level id is
        // stored for GameManager before the scene loads.
        disableEvents = true;
        GameManager.instance.setCurrentLevel(level);
        Application.LoadLevelAsync(name);
    }

    public void setIconClickPosition(Vector3 pos)
    {
        iconClickPosition = pos;
        goToIconClickPosition = true;
    }
}
