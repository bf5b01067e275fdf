/*
 * Runs a pick-up and drop-off loop over ten level objects. Entering a "StartPoint" trigger parks
 * the selected bus and switches to the follow camera. It also starts that level's countdown and
 * shows its drop-off point, then gives control back after five seconds. Entering an "EndPoint"
 * trigger after a pick-up freezes the bus again and, two seconds later, shows the level-complete
 * panel. nextButton then moves on to the next level, swaps between night and day lighting, adds
 * score and points the arrow at the new level's tagged points. The current level is read from
 * whichever levels entry is active, so level objects must only be switched through this flow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class Pointer : MonoBehaviour
{
    /// <summary>
    /// Enabled when the level-complete panel appears and disabled again by nextButton.
    /// </summary>
    public AudioSource source;

    /// <summary>
    /// Indexed by carselection.busno minus one (busno 1 gives entry 0), while body and controller
    /// are indexed by selectedBus.
    /// </summary>
    public GameObject[] bus;

    /// <summary>
    /// Driving camera; every camera switch in this class enables exactly one of cam and cam1 and
    /// disables the other.
    /// </summary>
    public RCC_Camera cam;

    /// <summary>
    /// Follow camera used while the bus is parked at a pick-up, drop-off or failure.
    /// </summary>
    public SmoothFollow1 cam1;

    /// <summary>
    /// Shown on the night levels (odd indices) and hidden on the day levels by nextButton.
    /// </summary>
    public GameObject lights;

    /// <summary>
    /// nextButton uses entry 0 for night levels and entry 1 for day levels, so at least two are
    /// needed.
    /// </summary>
    public Material[] skyboxes;

    public GameObject[] Arrow_Points;

    /// <summary>
    /// Raised by nextButton by 100 after level 0, 200 after level 1, then 250 and up by 50 per
    /// level to 600 after level 9; clearing levels 0, 1 and 2 adds 100 + 200 + 250 = 550.
    /// </summary>
    public int scorepoint;

    public Text ScoreText;

    public Text Time_Text;

    /// <summary>
    /// Indexed by selectedBus; nextButton also writes headlight flags on entries 0 and 1, so two
    /// entries are required.
    /// </summary>
    public RCC_CarControllerV3[] controller;

    RCC_CarControllerV3 controller2;

    public GameObject canvas;

    /// <summary>
    /// Bus rigidbodies indexed by selectedBus; made kinematic with zero velocity to hold the bus
    /// still at a pick-up or drop-off.
    /// </summary>
    public Rigidbody[] body;

    /// <summary>
    /// One pick-up marker per level, same index as levels.
    /// </summary>
    public GameObject[] Pick_Points;

    /// <summary>
    /// One drop-off marker per level, same index as levels; Picked shows the matching entry.
    /// </summary>
    public GameObject[] End_Points;

    /// <summary>
    /// Looked up by tag, which only returns an active object, so it is refreshed in Picked and
    /// after each level switch in nextButton.
    /// </summary>
    GameObject Startpoint;

    /// <summary>
    /// Kept as a reference because nextButton hides it right after finding it, and a hidden object
    /// can no longer be found by tag when Picked needs to show it again.
    /// </summary>
    GameObject Endpoint;

    // Level one's points, switched off once it is played, are woken when level ten leads back to it.
    GameObject firstStartpoint;

    GameObject firstEndpoint;

    AnimPlay play;

    /// <summary>
    /// Hidden when a level ends or fails.
    /// </summary>
    public GameObject play2;

    /// <summary>
    /// On for day levels and off for night levels, like cubeMap.
    /// </summary>
    public GameObject directionalLight;

    public GameObject cubeMap;
    /// <summary>
    /// Its Animator runs only on night levels.
    /// </summary>
    public GameObject headLight;

    Animation Man;

    /// <summary>
    /// Set by Picked; OnTriggerEnter ignores "EndPoint" contacts until it is true.
    /// </summary>
    bool pickup = false;

    GameObject man;

    /// <summary>
    /// Its slide object is shown on each pick-up and its levelcomplete is called after a drop-off.
    /// </summary>
    public PanalManager panal;

    private bool dead;

    public GameObject gameover;

    /// <summary>
    /// Found through the "Timer" tag in Start.
    /// </summary>
    Timer time;

    /// <summary>
    /// Countdown display per level, same index as levels; Picked shows at most one at a time.
    /// </summary>
    public GameObject[] timeObj;

    public GameObject Play_panal;

    /// <summary>
    /// Hidden by nextButton, which shows Play_panal in its place.
    /// </summary>
    public GameObject LevelClear;

    public GameObject steering_controls;
    public GameObject arrow_controls;

    GameObject startMan;

    /// <summary>
    /// Ten level roots; the first active one (checked from index 0 upward) decides which branch
    /// each method takes.
    /// </summary>
    public GameObject[] levels;
    /// <summary>
    /// Its collide flag is cleared on pick-up, and its two targets are repointed after every level
    /// switch.
    /// </summary>
    public ArrowDirection arrow;

    /// <summary>
    /// Switched between night and day camera heights as the lighting changes.
    /// </summary>
    public RCC_Camera CameraHight;
    public RCC_Light H_lights;

    /// <summary>
    /// Its collide flag is set back to true when a new level begins.
    /// </summary>
    public ArrowDirection coll;

    /// <summary>
    /// Saved "truckSelected" minus one, so a stored 1 selects index 0.
    /// </summary>
    private int selectedBus;
    /// <summary>
    /// Index of the level being played; starts at 0 and is set by nextButton to the index of the
    /// level it activates.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Set true by Picked; hidden from the Inspector but still public.
    /// </summary>
    [HideInInspector]
    public bool goat_move;

    // Use this for initialization
    void Start()
    {
        // These tag lookups must run while level 0's points are active, since inactive objects are
        // not found by tag.
        time = GameObject.FindGameObjectWithTag("Timer").GetComponent<Timer>();
        Startpoint = GameObject.FindGameObjectWithTag("StartPoint");
        Endpoint = GameObject.FindGameObjectWithTag("EndPoint");
        // Snapshot taken before Picked and End switch these objects off.
        firstStartpoint = Startpoint;
        firstEndpoint = Endpoint;
        // currentLevel is still 0 here, so this hides level 0's countdown display.
        timeObj[currentLevel].SetActive(false);
        selectedBus = PlayerPrefs.GetInt("truckSelected") - 1;
        
    }


    private void Update()
    {
        // Rewrites ScoreText from the saved total every frame, so the value nextButton writes
        // there only shows until the next frame.
        ScoreText.text = PlayerPrefs.GetInt("totalScore").ToString();



    }

    /// <summary>
    /// A "StartPoint" contact always runs Picked; an "EndPoint" contact runs End only after a
    /// pick-up.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "StartPoint")
        {
            Picked();
        }
        else if (col.gameObject.tag == "EndPoint" && pickup)
        {
            End();
        }
    }

    /// <summary>
    /// Hides every countdown display.
    /// </summary>
    public void timoff()
    {
        foreach (var item in timeObj)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first active level's pick-up marker, releases the bus chosen by carselection.busno
    /// and returns to the driving camera. A busno other than 1 or 2 leaves both buses as they were.
    /// </summary>
    public void Picked_Points()
    {
        if (levels[0].activeInHierarchy)
        {
            Pick_Points[0].SetActive(true);
        }
        else if (levels[1].activeInHierarchy)
        {
            Pick_Points[1].SetActive(true);
        }
        else if (levels[2].activeInHierarchy)
        {
            Pick_Points[2].SetActive(true);

        }
        else if (levels[3].activeInHierarchy)
        {
            Pick_Points[3].SetActive(true);

        }
        else if (levels[4].activeInHierarchy)
        {
            Pick_Points[4].SetActive(true);

        }
        else if (levels[5].activeInHierarchy)
        {
            Pick_Points[5].SetActive(true);

        }
        else if (levels[6].activeInHierarchy)
        {
            Pick_Points[6].SetActive(true);

        }
        else if (levels[7].activeInHierarchy)
        {
            Pick_Points[7].SetActive(true);

        }
        else if (levels[8].activeInHierarchy)
        {
            Pick_Points[8].SetActive(true);

        }
        else if (levels[9].activeInHierarchy)
        {
            Pick_Points[9].SetActive(true);

        }


        if (carselection.busno == 1)
        {
            bus[0].GetComponent<Rigidbody>().isKinematic = false;
            controller[0].enabled = true;

        }
        else if (carselection.busno == 2)
        {
            bus[1].GetComponent<Rigidbody>().isKinematic = false;
            controller[1].enabled = true;


        }

        cam.enabled = true;
        cam1.enabled = false;

    }

    /// <summary>
    /// Runs on reaching a pick-up. It parks the bus and hides the pick-up marker so the trigger
    /// cannot fire again. It then sets the level's time limit, shows the drop-off point and
    /// schedules waitforPlayer to hand control back.
    /// </summary>
    public void Picked()
    {
        Startpoint = GameObject.FindGameObjectWithTag("StartPoint");

        // Set true on every pick-up.
        goat_move = true;

        cam1.enabled = true;
        cam.enabled = false;
        arrow.collide = false;

        body[selectedBus].isKinematic = true;
        body[selectedBus].velocity = Vector3.zero;
        Startpoint.SetActive(false);

        // The controller is disabled and its speed zeroed so the bus stays put while kinematic.
        controller[selectedBus].enabled = false;
        controller[selectedBus].speed = 0;

        


        // All displays are cleared first so only the current level's countdown is visible.
        foreach (var item in timeObj)
        {
            item.SetActive(false);
        }

        // Time limits: 60 s for level 0, 80 s for levels 1 and 2, and 150 s for levels 3 to 9.
        if (levels[0].activeInHierarchy)
        {
            Timer.gameTimer = 60f;
            Timer.over = false;
            timeObj[0].SetActive(true);
            time.reset();
            panal.slide.SetActive(true);
            End_Points[0].SetActive(true);


        }
        else if (levels[1].activeInHierarchy)
        {
            Timer.gameTimer = 80f;
            Timer.over = false;
            timeObj[1].SetActive(true);
            time.reset();
            panal.slide.SetActive(true);
            End_Points[1].SetActive(true);

        }
        else if (levels[2].activeInHierarchy)
        {
            Timer.gameTimer = 80f;
            timeObj[2].SetActive(true);
            Timer.over = false;
            panal.slide.SetActive(true);
            End_Points[2].SetActive(true);

        }
        else if (levels[3].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[3].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[3].SetActive(true);

        }
        else if (levels[4].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[4].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[4].SetActive(true);

        }
        else if (levels[5].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[5].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[5].SetActive(true);

        }
        else if (levels[6].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[6].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[6].SetActive(true);

        }
        else if (levels[7].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[7].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[7].SetActive(true);

        }
        else if (levels[8].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[8].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[8].SetActive(true);

        }
        else if (levels[9].activeInHierarchy)
        {
            Timer.gameTimer = 150f;
            Timer.over = false;
            timeObj[9].SetActive(true);
            panal.slide.SetActive(true);
            End_Points[9].SetActive(true);

        }






        // Shows the stored drop-off reference hidden by nextButton, together with the End_Points
        // entry.
        Endpoint.SetActive(true);
        pickup = true;
        // Control returns after the five-second wait.
        StartCoroutine(waitforPlayer());
            



        

     }

    /// <summary>
    /// Runs at the drop-off. It freezes the bus, hides the end point so it cannot fire again, and
    /// switches to the follow camera. It also hides the current countdown and play2, then shows the
    /// level-complete panel two seconds later.
    /// </summary>
    public void End()
    {
        Debug.Log("Camera2 ");
        cam.enabled = false;

        body[selectedBus].isKinematic = true;
        body[selectedBus].velocity = Vector3.zero;

        Endpoint.SetActive(false);
        cam1.enabled = true;
        timeObj[currentLevel].SetActive(false);
        play2.SetActive(false);

        StartCoroutine(levelComplete());
    }

    public void G_Player()
    {
        // Calls Genrate on the Intansiate_player component of the selected bus's rigidbody object.
        body[selectedBus].GetComponent<Intansiate_player>().Genrate();


    }

    /// <summary>
    /// Parks the bus and switches cameras like End and logs a "Level_Failed" analytics event, but
    /// starts no level-complete sequence.
    /// </summary>
    public void OnFailed()
    {
		Analytics.CustomEvent("Level_Failed");
        cam.enabled = false;
       
        body[selectedBus].isKinematic = true;
        body[selectedBus].velocity = Vector3.zero;

        Endpoint.SetActive(false);
        cam1.enabled = true;
        timeObj[currentLevel].SetActive(false);
        play2.SetActive(false);
    }

    /// <summary>
    /// Runs two seconds after End, then resets the timer text and shows the level-complete panel.
    /// </summary>
    IEnumerator levelComplete()
    {
        yield return new WaitForSeconds(2f);
        time.timetextreset();
        panal.levelcomplete();
		source.enabled = true;

	}

    /// <summary>
    /// Moves from the active level to the next, wrapping from level 9 back to level 0. Before the
    /// switch it shows an ad unless "RemoveAds" is 1, clears the timer text and releases the bus
    /// chosen by busno. Afterwards it re-finds the tagged points, which must happen after the
    /// switch because only active objects are found by tag.
    /// </summary>
    public void nextButton()
    {
       
        RCC_CarControllerV3.Check = false;
		source.enabled = false;
        print("next");   
        // "RemoveAds" is 0 until it is saved as 1, so ads show by default.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            AdsManager.Instance.ShowUnityAds();
        }
        
        
        Time_Text.text = "00:00";

        if (carselection.busno == 1)
        {
            bus[0].GetComponent<Rigidbody>().isKinematic = false;
            controller[0].enabled = true;

        }
        else if (carselection.busno == 2)
        {
            bus[1].GetComponent<Rigidbody>().isKinematic = false;
            controller[1].enabled = true;


        }

        // Branches leaving even levels enter a night level: skybox 0, street lights and headlights
        // on, grey ambient, no sun or cube map, fog off. Branches leaving odd levels enter a day
        // level with the reverse settings.
        if (levels[0].activeSelf)
        {
            controller[0].lowBeamHeadLightsOn = true;
            controller[0].highBeamHeadLightsOn = true;
            controller[1].lowBeamHeadLightsOn = true;
            controller[1].highBeamHeadLightsOn = true;
            currentLevel = 1;
            levels[0].SetActive(false);
            levels[1].SetActive(true);
            lights.SetActive(true);

            RenderSettings.skybox = skyboxes[0];
            directionalLight.SetActive(false);
            RenderSettings.ambientLight = new Color32(106, 106, 106, 0);
            cubeMap.SetActive(false);
            headLight.GetComponent<Animator>().enabled = true;

            CameraHight.Cameraheight_Night();

            RenderSettings.fog = false;

            scorepoint = scorepoint + 100;
            ScoreText.text = scorepoint.ToString();
        }

       
       

        else if (levels[1].activeSelf)
        {
            currentLevel = 2;
            levels[1].SetActive(false);
            levels[2].SetActive(true);
            lights.SetActive(false);

            RenderSettings.skybox = skyboxes[1];
            directionalLight.SetActive(true);
            RenderSettings.ambientLight = new Color32(175,187,212,0);
            cubeMap.SetActive(true);
            headLight.GetComponent<Animator>().enabled = false;
            CameraHight.Cameraheight_Day();


            scorepoint = scorepoint + 200;
            ScoreText.text = scorepoint.ToString();
            controller[0].lowBeamHeadLightsOn = false;
            controller[0].highBeamHeadLightsOn = false;
            controller[1].lowBeamHeadLightsOn = false;
            controller[1].highBeamHeadLightsOn = false;
            RenderSettings.fog = true;
        }

       

        else if (levels[2].activeSelf)
        {
            controller[0].lowBeamHeadLightsOn = true;
            controller[0].highBeamHeadLightsOn = true;
            controller[1].lowBeamHeadLightsOn = true;
            controller[1].highBeamHeadLightsOn = true;
            currentLevel = 3;
            levels[2].SetActive(false);
            levels[3].SetActive(true);
            lights.SetActive(true);
            RenderSettings.skybox = skyboxes[0];
            directionalLight.SetActive(false);
            RenderSettings.ambientLight = new Color32(106, 106, 106, 0);
            cubeMap.SetActive(false);
            headLight.GetComponent<Animator>().enabled = true;
            CameraHight.Cameraheight_Night();

            scorepoint = scorepoint + 250;
            ScoreText.text = scorepoint.ToString();
            RenderSettings.fog = false;

        }

      
        else if (levels[3].activeSelf)
        {
            currentLevel = 4;
            levels[3].SetActive(false);
            levels[4].SetActive(true);
            lights.SetActive(false);
            RenderSettings.skybox = skyboxes[1];
            directionalLight.SetActive(true);
            RenderSettings.ambientLight = new Color32(175, 187, 212, 0);
            cubeMap.SetActive(true);
            CameraHight.Cameraheight_Day();
            headLight.GetComponent<Animator>().enabled = false;

            scorepoint = scorepoint + 300;
            ScoreText.text = scorepoint.ToString();
            controller[0].lowBeamHeadLightsOn = false;
            controller[0].highBeamHeadLightsOn = false;
            controller[1].lowBeamHeadLightsOn = false;
            controller[1].highBeamHeadLightsOn = false;
            RenderSettings.fog = true;
        }

       
        else if (levels[4].activeSelf)
        {
            controller[0].lowBeamHeadLightsOn = true;
            controller[0].highBeamHeadLightsOn = true;
            controller[1].lowBeamHeadLightsOn = true;
            controller[1].highBeamHeadLightsOn = true;
            currentLevel = 5;
            levels[4].SetActive(false);
            levels[5].SetActive(true);
            lights.SetActive(true);
            RenderSettings.skybox = skyboxes[0];
            directionalLight.SetActive(false);
            RenderSettings.ambientLight = new Color32(106, 106, 106, 0);
            cubeMap.SetActive(false);
            CameraHight.Cameraheight_Night();
            headLight.GetComponent<Animator>().enabled = true;

            scorepoint = scorepoint + 350;
            ScoreText.text = scorepoint.ToString();

            RenderSettings.fog = false;

        }
      
        else if (levels[5].activeSelf)
        {
            currentLevel = 6;
            levels[5].SetActive(false);
            levels[6].SetActive(true);
            lights.SetActive(false);
            RenderSettings.skybox = skyboxes[1];
            directionalLight.SetActive(true);
            RenderSettings.ambientLight = new Color32(175, 187, 212, 0);
            cubeMap.SetActive(true);
            CameraHight.Cameraheight_Day();
            headLight.GetComponent<Animator>().enabled = false;

            scorepoint = scorepoint + 400;
            ScoreText.text = scorepoint.ToString();
            controller[0].lowBeamHeadLightsOn = false;
            controller[0].highBeamHeadLightsOn = false;
            controller[1].lowBeamHeadLightsOn = false;
            controller[1].highBeamHeadLightsOn = false;
            RenderSettings.fog = true;
        }

        
        else if (levels[6].activeSelf)
        {
            controller[0].lowBeamHeadLightsOn = true;
            controller[0].highBeamHeadLightsOn = true;
            controller[1].lowBeamHeadLightsOn = true;
            controller[1].highBeamHeadLightsOn = true;
            currentLevel = 7;
            levels[6].SetActive(false);
            levels[7].SetActive(true);
            lights.SetActive(true);
            RenderSettings.skybox = skyboxes[0];
            directionalLight.SetActive(false);
            RenderSettings.ambientLight = new Color32(106, 106, 106, 0);
            cubeMap.SetActive(false);
            headLight.GetComponent<Animator>().enabled = true;
            CameraHight.Cameraheight_Night();

            scorepoint = scorepoint + 450;
            ScoreText.text = scorepoint.ToString();

            RenderSettings.fog = false;

        }
      
        else if (levels[7].activeSelf)
        {

            currentLevel = 8;
            levels[7].SetActive(false);
            levels[8].SetActive(true);
            lights.SetActive(false);
            RenderSettings.skybox = skyboxes[1];
            directionalLight.SetActive(true);
            RenderSettings.ambientLight = new Color32(175, 187, 212, 0);
            cubeMap.SetActive(true);
            CameraHight.Cameraheight_Day();
            headLight.GetComponent<Animator>().enabled = false;

            scorepoint = scorepoint + 500;
            ScoreText.text = scorepoint.ToString();
            controller[0].lowBeamHeadLightsOn = false;
            controller[0].highBeamHeadLightsOn = false;
            controller[1].lowBeamHeadLightsOn = false;
            controller[1].highBeamHeadLightsOn = false;
          
            RenderSettings.fog = true;
        }
       
        else if (levels[8].activeSelf)
        {
            controller[0].lowBeamHeadLightsOn = true;
            controller[0].highBeamHeadLightsOn = true;
            controller[1].lowBeamHeadLightsOn = true;
            controller[1].highBeamHeadLightsOn = true;
            currentLevel = 9;
            levels[8].SetActive(false);
            levels[9].SetActive(true);
            lights.SetActive(true);
            RenderSettings.skybox = skyboxes[0];
            directionalLight.SetActive(false);
            RenderSettings.ambientLight = new Color32(106, 106, 106, 0);
            cubeMap.SetActive(false);
            headLight.GetComponent<Animator>().enabled = true;
            CameraHight.Cameraheight_Night();

            scorepoint = scorepoint + 550;
            ScoreText.text = scorepoint.ToString();

            RenderSettings.fog = false;

        }
       
        else if (levels[9].activeSelf)
        {
            // Going from level 9 to level 0 adds 600 and wakes the first points again, because
            // Picked and End left them inactive.
            currentLevel = 0;
            levels[9].SetActive(false);
            levels[0].SetActive(true);
            firstStartpoint.SetActive(true);
            firstEndpoint.SetActive(true);
            lights.SetActive(false);
            RenderSettings.skybox = skyboxes[1];
            directionalLight.SetActive(true);
            RenderSettings.ambientLight = new Color32(175, 187, 212, 0);
            cubeMap.SetActive(true);
            CameraHight.Cameraheight_Day();
            headLight.GetComponent<Animator>().enabled = false;
            scorepoint = scorepoint + 600;
            ScoreText.text = scorepoint.ToString();
            controller[0].lowBeamHeadLightsOn = false;
            controller[0].highBeamHeadLightsOn = false;
            controller[1].lowBeamHeadLightsOn = false;
            controller[1].highBeamHeadLightsOn = false;
            RenderSettings.fog = true;
        }
        


        // These lookups return the newly activated level's points, because the old level was
        // switched off above.
        Startpoint = GameObject.FindGameObjectWithTag("StartPoint");
        Endpoint = GameObject.FindGameObjectWithTag("EndPoint");
        // The arrow gets the pick-up point as target and the drop-off point as target_1.
        arrow.target = Startpoint.GetComponent<Transform>();
        arrow.target_1 = Endpoint.GetComponent<Transform>();



      
        // The drop-off stays hidden until Picked shows it again through this stored reference.
        Endpoint.SetActive(false);

        coll.collide = true;
        LevelClear.SetActive(false);
        Play_panal.SetActive(true);


        cam.enabled = true;
        cam1.enabled = false;
        arrow.enabled = true;
    }

    /// <summary>
    /// After five seconds, gives the selected bus back to the player on the driving camera.
    /// </summary>
    IEnumerator waitforPlayer()
    {
        yield return new WaitForSeconds(5f);
        cam.enabled = true;
        body[selectedBus].isKinematic = false;
        controller[selectedBus].enabled = true;
        cam1.enabled = false;
    }

    }
