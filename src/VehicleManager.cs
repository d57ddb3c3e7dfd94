/*
 * Runs a garage menu in two steps: the player picks a car, then a track and a lap count, and
 * StartGame stores the choices in PlayerPrefs under SelectCar, SelLevel and SelLap. OnEnable
 * restores the saved choices and opens the car page. The static sectionCont then tells Update,
 * NextCar, BackCar and StartGame which page is live: 3 for cars, 1 for tracks. Public methods and
 * horizontal swipes read in Update change only the index fields, and each frame Update eases the
 * selector bars and carousel cards toward the layout for the current index. LapState cycles the
 * lap choice, SelectorBack returns from tracks to cars, and BackSelector hands the fading
 * component fad the name of the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// OnEnable and Update use every inspector reference below without null checks. Each position array
/// must have an entry for every index it is read with: 3 tracks, 5 laps and 7 cars.
/// </summary>
public class VehicleManager : MonoBehaviour {

    public GameObject camera;

    /// <summary>
    /// Track selector bar. Only its local x moves, eased toward LevelImagePosition[SelLevel] while
    /// the track page is live.
    /// </summary>
    public RectTransform selLevel;
    public GameObject selLevelObj;
    /// <summary>
    /// Target local x for selLevel, one per track index. SelLevel runs 0 to 2, so at least three
    /// entries are needed.
    /// </summary>
    public float[] LevelImagePosition;
    public fading fad;
    /// <summary>
    /// Chosen track index, kept in 0..2 by NextCar and BackCar. StartGame compares it with the
    /// LevelOpen preference before saving it.
    /// </summary>
    public int SelLevel;

    public RectTransform selLap;
    public GameObject selLapObj;
    public float[] LapImagePosition;
    /// <summary>
    /// Chosen lap index in 0..4. LapState shows image Lap(n+1) for index n, and StartGame copies it
    /// to lapControl and to the SelLap preference.
    /// </summary>
    public int SelLap;

    public RectTransform selCar;

    public GameObject selCarObj;
    public float[] CarImagePosition;
    /// <summary>
    /// Chosen car index in 0..6. Value n puts carImgs(n+1) in the front slot and enlarges
    /// carImage(n+1).
    /// </summary>
    public int SelectCar;

    /// <summary>
    /// Static page switch shared by Update, NextCar, BackCar, SelectorBack and StartGame. 3 is the
    /// car page and 1 the track and lap page; 2 makes Update move only the lap bar. Because it is
    /// static, every instance shares one value.
    /// </summary>
    public static int sectionCont;


    /// <summary>
    /// Set only when StartGame accepts a track, as a static copy of the chosen lap index.
    /// </summary>
    public static int lapControl;

    /// <summary>
    /// Camera pose captured in OnEnable. On the track page, Update puts the camera back to it every
    /// frame.
    /// </summary>
    private Vector3 startPos;
    private Quaternion startRot;
    public float smoothTime = 2.3f;

    //CarsImages
    public GameObject carImg1;
    /// <summary>
    /// Car carousel cards. Their sibling order and positions are rewritten every frame on the car
    /// page.
    /// </summary>
    public RectTransform carImgs1;
    public RectTransform carImgs2;
    public RectTransform carImgs3;
    public RectTransform carImgs4;
    public RectTransform carImgs5;
    public RectTransform carImgs6;
    public RectTransform carImgs7;

    public GameObject carImg2;
    public GameObject carImg3;
    public GameObject carImg4;
    public GameObject carImg5;
    public GameObject carImg6;
    public GameObject carImg7;

    public GameObject LevelImg1;
    public GameObject LevelImg2;
    public GameObject LevelImg3;

    /// <summary>
    /// Track carousel cards, laid out by Update on the track page the same way the car cards are on
    /// the car page.
    /// </summary>
    public RectTransform LevelImgs1;
    public RectTransform LevelImgs2;
    public RectTransform LevelImgs3;

    /// <summary>
    /// Lap markers. LapState and StartGame keep exactly one of them enabled, matching SelLap.
    /// </summary>
    public Image Lap1;
    public Image Lap2;
    public Image Lap3;
    public Image Lap4;
    public Image Lap5;

    /// <summary>
    /// Car card images. Update gives the chosen one 850×510 and the rest 750×450.
    /// </summary>
    public Image carImage1;
    public Image carImage2;
    public Image carImage3;
    public Image carImage4;
    public Image carImage5;
    public Image carImage6;
    public Image carImage7;

    public Image LevelImage1;
    public Image LevelImage2;
    public Image LevelImage3;

    public AudioSource btnClickSound;

    //Move image
    private Vector3 destination;
    /// <summary>
    /// These targets end up fixed. Update sets their x and y every frame, and z stays the value
    /// captured in OnEnable. destination4 and destination5 share their x and y with destination2
    /// and destination3.
    /// </summary>
    private Vector3 destination2;
    private Vector3 destination3;
    private Vector3 destination4;
    private Vector3 destination5;
    //End move image

    public GameObject buton1;
    /// <summary>
    /// buton1 is shown on the car page and buton2 on the track page. Update sets both every frame
    /// while either page is live, so changing them elsewhere lasts at most one frame.
    /// </summary>
    public GameObject buton2;

    //Touch controll
    public float minSwipeDistX;
    /// <summary>
    /// Screen position, in pixels, where the current first touch began. Update compares it with the
    /// release point.
    /// </summary>
    private Vector2 startPosition;

    //End Touch controll

    void OnEnable()
    {
        // This runs on every enable, so each return to this menu restores the saved choices again.
        startPos = camera.transform.position;
        startRot = camera.transform.rotation;

        // GetInt returns 0 for a key that was never set, so a first visit opens on track 0, lap 0
        // and car 0. A saved value outside an array's range would make the indexing below throw.
        SelLevel = PlayerPrefs.GetInt("SelLevel");
        SelLap = PlayerPrefs.GetInt("SelLap");
        SelectCar = PlayerPrefs.GetInt("SelectCar");

        // The bars jump straight to their targets here, so Update's easing starts at rest rather
        // than from the editor position.
        Vector3 posi = selLevel.localPosition;
        posi.x = LevelImagePosition[SelLevel];
        selLevel.localPosition = posi;

        Vector3 posi2 = selLap.localPosition;
        posi2.x = LapImagePosition[SelLap];
        selLap.localPosition = posi2;

        Vector3 posi3 = selCar.localPosition;
        posi3.x = CarImagePosition[SelectCar];
        selCar.localPosition = posi3;

        //Laps
        selLapObj.SetActive(false);
        //Locations
        selLevelObj.SetActive(false);
        //Cars
        selCarObj.SetActive(true);

        //sectionContSection
        sectionCont = 3;

        // Only the field is reset here. selLap was already placed from the saved lap above, and
        // the Lap images are left as they are.
        SelLap = 0;

        // All five targets start from this object's position. Update then overwrites their x and
        // y, so only z survives from here.
        destination = transform.position;
        destination2 = transform.position;
        destination3 = transform.position;
        destination4 = transform.position;
        destination5 = transform.position;
    }

    void Update()
    {
        // Only the first touch is read. Moved and Stationary phases are ignored, and a Canceled
        // touch never counts as a swipe.
        if (Input.touchCount > 0)
        {
            Touch S = Input.touches[0];

            switch (S.phase)
            {
                case TouchPhase.Began:

                    startPosition = S.position;

                    break;

                case TouchPhase.Ended:

                    // Zeroing y and z makes this the absolute horizontal travel. Example: a touch
                    // pressed at x 100 and released at x 400, with minSwipeDistX 200, gives 300.
                    // That passes the threshold and, being rightward, calls NextCar.
                    var swipeDistHorizontal = (new Vector3(S.position.x, 0, 0) - new Vector3(startPosition.x, 0, 0)).magnitude;

                    // NextCar and BackCar act only on pages 1 and 3, so a swipe on page 2 changes
                    // nothing.
                    if (swipeDistHorizontal > minSwipeDistX)
                    {
                        var swipeValue = Mathf.Sign(S.position.x - startPosition.x);

                        if (swipeValue > 0)//right swipe
                        {
                            NextCar();
                        }
                        else if (swipeValue < 0)//left swipe
                        {
                            BackCar();


                        }
                    }

                    break;
            }
        }

        // Adding Vector3.left changes only x, and the next line overwrites x. Each target is
        // therefore just the fixed x and y: destination is the front slot (670, 425), destination2
        // and destination4 sit at (880, 375), and destination3 and destination5 at (460, 375).
        destination += Vector3.left * smoothTime;
        destination.x = 670;
        destination.y = 425;

        destination2 += Vector3.left * smoothTime;
        destination2.x = 880;
        destination2.y = 375;

        destination3 += Vector3.left * smoothTime;
        destination3.x = 460;
        destination3.y = 375;

        destination4 += Vector3.left * smoothTime;
        destination4.x = 880;
        destination4.y = 375;

        destination5 += Vector3.left * smoothTime;
        destination5.x = 460;
        destination5.y = 375;

        // On the track page the camera is pinned to its OnEnable pose every frame, and the
        // selector bar eases toward its target.
        if (sectionCont == 1)
        {
            camera.transform.position = startPos;
            camera.transform.rotation = startRot;

            Vector3 posi = selLevel.localPosition;
            // A Lerp with t = 4·deltaTime closes a fixed share of the remaining gap each frame. At
            // 60 fps t ≈ 0.067, so about 6.7% of the gap closes per frame, slowing as the bar
            // nears the target.
            posi.x = Mathf.Lerp(posi.x, LevelImagePosition[SelLevel], Time.deltaTime * 4f);
            selLevel.localPosition = posi;

            buton1.SetActive(false);
            buton2.SetActive(true);

            // Each case makes the chosen card the last sibling so it draws on top, and sends it to
            // the front slot. The previous track (wrapping) goes to (880, 375) and the next to
            // (460, 375). The chosen image gets 850×510 against 750×450, the same 5:3 shape about
            // 13% larger.
            if (SelLevel == 0)
            {
                LevelImgs1.SetSiblingIndex(2);
                LevelImgs2.SetSiblingIndex(0);
                LevelImgs3.SetSiblingIndex(1);

                LevelImgs1.transform.position = Vector3.Lerp(LevelImgs1.transform.position, destination, 2.3f * Time.deltaTime);
                LevelImgs3.transform.position = Vector3.Lerp(LevelImgs3.transform.position, destination2, 2.3f * Time.deltaTime);
                LevelImgs2.transform.position = Vector3.Lerp(LevelImgs2.transform.position, destination3, 2.3f * Time.deltaTime);

                // The side cards take a second Lerp toward the same coordinates, so they close
                // their gap faster than the front card. At 60 fps t ≈ 0.038, so one step leaves
                // 96.2% of the gap and two leave about 92.5%.
                LevelImgs3.transform.position = Vector3.Lerp(LevelImgs3.transform.position, destination4, 2.3f * Time.deltaTime);
                LevelImgs2.transform.position = Vector3.Lerp(LevelImgs2.transform.position, destination5, 2.3f * Time.deltaTime);

                LevelImage1.rectTransform.sizeDelta = new Vector2(850, 510);
                LevelImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                LevelImage3.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            // Track 1: LevelImgs2 goes to the front, LevelImgs1 to (880, 375) and LevelImgs3 to
            // (460, 375).
            if (SelLevel == 1)
            {
                LevelImgs1.SetSiblingIndex(1);
                LevelImgs2.SetSiblingIndex(2);
                LevelImgs3.SetSiblingIndex(0);

                LevelImgs2.transform.position = Vector3.Lerp(LevelImgs2.transform.position, destination, 2.3f * Time.deltaTime);
                LevelImgs1.transform.position = Vector3.Lerp(LevelImgs1.transform.position, destination2, 2.3f * Time.deltaTime);
                LevelImgs3.transform.position = Vector3.Lerp(LevelImgs3.transform.position, destination3, 2.3f * Time.deltaTime);

                LevelImgs1.transform.position = Vector3.Lerp(LevelImgs1.transform.position, destination4, 2.3f * Time.deltaTime);
                LevelImgs3.transform.position = Vector3.Lerp(LevelImgs3.transform.position, destination5, 2.3f * Time.deltaTime);

                LevelImage2.rectTransform.sizeDelta = new Vector2(850, 510);
                LevelImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                LevelImage3.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            // Track 2 wraps: LevelImgs1, track 0, is the next track and goes to (460, 375).
            if (SelLevel == 2)
            {
                LevelImgs1.SetSiblingIndex(0);
                LevelImgs2.SetSiblingIndex(1);
                LevelImgs3.SetSiblingIndex(2);

                LevelImgs3.transform.position = Vector3.Lerp(LevelImgs3.transform.position, destination, 2.3f * Time.deltaTime);
                LevelImgs2.transform.position = Vector3.Lerp(LevelImgs2.transform.position, destination2, 2.3f * Time.deltaTime);
                LevelImgs1.transform.position = Vector3.Lerp(LevelImgs1.transform.position, destination3, 2.3f * Time.deltaTime);

                LevelImgs2.transform.position = Vector3.Lerp(LevelImgs2.transform.position, destination4, 2.3f * Time.deltaTime);
                LevelImgs1.transform.position = Vector3.Lerp(LevelImgs1.transform.position, destination5, 2.3f * Time.deltaTime);

                LevelImage3.rectTransform.sizeDelta = new Vector2(850, 510);
                LevelImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                LevelImage2.rectTransform.sizeDelta = new Vector2(750, 450);
            }
        }

        // Lap page: only the lap bar eases toward LapImagePosition[SelLap], and no cards or
        // buttons change.
        if (sectionCont == 2)
        {
            Vector3 posi = selLap.localPosition;
            posi.x = Mathf.Lerp(posi.x, LapImagePosition[SelLap], Time.deltaTime * 4f);
            selLap.localPosition = posi;
        }

        // On the car page the car bar eases like the track bar, and the buttons swap back.
        if (sectionCont == 3)
        {
            Vector3 posi = selCar.localPosition;
            posi.x = Mathf.Lerp(posi.x, CarImagePosition[SelectCar], Time.deltaTime * 4f);
            selCar.localPosition = posi;

            buton2.SetActive(false);
            buton1.SetActive(true);

            Vector3 sol = transform.position;
            sol.x = -120;
            sol.y = 100;

            // sol2 and sag keep this object's z but get fixed x and y. They are applied as
            // localPosition, in the cards' parent space, while the eased targets are world
            // positions.
            Vector3 sol2 = transform.position;
            sol2.x = -420;
            sol2.y = 20;

            Vector3 sag = transform.position;
            sag.x = 540;
            sag.y = 20;

            // For car index n, let k = n+1, with card numbers wrapping past 7. Card k goes to the
            // front, k−1 and k+4 go to (880, 375), k+1 and k+3 go to (460, 375), k+2 snaps to sol2
            // and k+5 snaps to sag. Example n = 0: carImgs1 front, carImgs7 and carImgs5 to (880,
            // 375), carImgs2 and carImgs4 to (460, 375), carImgs3 at sol2, carImgs6 at sag.
            if (SelectCar == 0)
            {
                // In every case the chosen card gets sibling index 6 and draws on top. Its
                // neighbours k±1 get higher indices than the two cards sent to the same side
                // targets, so when two cards meet at one target the neighbour covers the farther
                // card.
                carImgs1.SetSiblingIndex(6);
                carImgs2.SetSiblingIndex(5);
                carImgs3.SetSiblingIndex(4);
                carImgs4.SetSiblingIndex(0);
                carImgs5.SetSiblingIndex(1);
                carImgs6.SetSiblingIndex(2);
                carImgs7.SetSiblingIndex(3);

                carImgs1.transform.position = Vector3.Lerp(carImgs1.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs7.transform.position = Vector3.Lerp(carImgs7.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs4.transform.position = Vector3.Lerp(carImgs4.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs5.transform.position = Vector3.Lerp(carImgs5.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs2.transform.position = Vector3.Lerp(carImgs2.transform.position, destination5, 2.3f * Time.deltaTime);

                // These two cards are placed outright each frame, not eased, so they jump when the
                // choice changes.
                carImgs3.transform.localPosition = sol2;

                carImgs6.transform.localPosition = sag;

                // The chosen image is enlarged to 850×510 and all others are reset to 750×450, so
                // the previous choice shrinks back in the same frame.
                carImage1.rectTransform.sizeDelta = new Vector2(850, 510);
                carImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage3.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage4.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage5.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage6.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage7.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            // Car 1 follows the same rotation, one card along: carImgs2 front, carImgs1 to (880,
            // 375), carImgs3 to (460, 375).
            if (SelectCar == 1)
            {
                carImgs1.SetSiblingIndex(4);
                carImgs2.SetSiblingIndex(6);
                carImgs3.SetSiblingIndex(5);
                carImgs4.SetSiblingIndex(3);
                carImgs5.SetSiblingIndex(0);
                carImgs6.SetSiblingIndex(1);
                carImgs7.SetSiblingIndex(2);

                carImgs2.transform.position = Vector3.Lerp(carImgs2.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs1.transform.position = Vector3.Lerp(carImgs1.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs5.transform.position = Vector3.Lerp(carImgs5.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs6.transform.position = Vector3.Lerp(carImgs6.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs3.transform.position = Vector3.Lerp(carImgs3.transform.position, destination5, 2.3f * Time.deltaTime);

                carImgs4.transform.localPosition = sol2;

                carImgs7.transform.localPosition = sag;

                carImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage2.rectTransform.sizeDelta = new Vector2(850, 510);
                carImage3.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage4.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage5.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage6.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage7.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            if (SelectCar == 2)
            {
                carImgs1.SetSiblingIndex(2);
                carImgs2.SetSiblingIndex(4);
                carImgs3.SetSiblingIndex(6);
                carImgs4.SetSiblingIndex(5);
                carImgs5.SetSiblingIndex(3);
                carImgs6.SetSiblingIndex(1);
                carImgs7.SetSiblingIndex(0);

                carImgs3.transform.position = Vector3.Lerp(carImgs3.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs2.transform.position = Vector3.Lerp(carImgs2.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs6.transform.position = Vector3.Lerp(carImgs6.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs7.transform.position = Vector3.Lerp(carImgs7.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs4.transform.position = Vector3.Lerp(carImgs4.transform.position, destination5, 2.3f * Time.deltaTime);

                carImgs5.transform.localPosition = sol2;

                carImgs1.transform.localPosition = sag;

                carImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage3.rectTransform.sizeDelta = new Vector2(850, 510);
                carImage4.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage5.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage6.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage7.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            if (SelectCar == 3)
            {
                carImgs1.SetSiblingIndex(0);
                carImgs2.SetSiblingIndex(2);
                carImgs3.SetSiblingIndex(4);
                carImgs4.SetSiblingIndex(6);
                carImgs5.SetSiblingIndex(5);
                carImgs6.SetSiblingIndex(3);
                carImgs7.SetSiblingIndex(1);

                carImgs4.transform.position = Vector3.Lerp(carImgs4.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs3.transform.position = Vector3.Lerp(carImgs3.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs7.transform.position = Vector3.Lerp(carImgs7.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs1.transform.position = Vector3.Lerp(carImgs1.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs5.transform.position = Vector3.Lerp(carImgs5.transform.position, destination5, 2.3f * Time.deltaTime);

                carImgs6.transform.localPosition = sol2;

                carImgs2.transform.localPosition = sag;

                carImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage3.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage4.rectTransform.sizeDelta = new Vector2(850, 510);
                carImage5.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage6.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage7.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            if (SelectCar == 4)
            {
                carImgs1.SetSiblingIndex(1);
                carImgs2.SetSiblingIndex(0);
                carImgs3.SetSiblingIndex(2);
                carImgs4.SetSiblingIndex(4);
                carImgs5.SetSiblingIndex(6);
                carImgs6.SetSiblingIndex(5);
                carImgs7.SetSiblingIndex(3);

                carImgs5.transform.position = Vector3.Lerp(carImgs5.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs4.transform.position = Vector3.Lerp(carImgs4.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs1.transform.position = Vector3.Lerp(carImgs1.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs2.transform.position = Vector3.Lerp(carImgs2.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs6.transform.position = Vector3.Lerp(carImgs6.transform.position, destination5, 2.3f * Time.deltaTime);

                carImgs7.transform.localPosition = sol2;

                carImgs3.transform.localPosition = sag;

                carImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage3.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage4.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage5.rectTransform.sizeDelta = new Vector2(850, 510);
                carImage6.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage7.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            if (SelectCar == 5)
            {
                carImgs1.SetSiblingIndex(3);
                carImgs2.SetSiblingIndex(1);
                carImgs3.SetSiblingIndex(0);
                carImgs4.SetSiblingIndex(2);
                carImgs5.SetSiblingIndex(4);
                carImgs6.SetSiblingIndex(6);
                carImgs7.SetSiblingIndex(5);

                carImgs6.transform.position = Vector3.Lerp(carImgs6.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs5.transform.position = Vector3.Lerp(carImgs5.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs2.transform.position = Vector3.Lerp(carImgs2.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs3.transform.position = Vector3.Lerp(carImgs3.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs7.transform.position = Vector3.Lerp(carImgs7.transform.position, destination5, 2.3f * Time.deltaTime);

                carImgs1.transform.localPosition = sol2;

                carImgs4.transform.localPosition = sag;

                carImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage3.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage4.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage5.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage6.rectTransform.sizeDelta = new Vector2(850, 510);
                carImage7.rectTransform.sizeDelta = new Vector2(750, 450);
            }
            // Car 6 wraps: carImgs1 is now the next car and eases to (460, 375), while carImgs6,
            // the previous car, goes to (880, 375).
            if (SelectCar == 6)
            {
                carImgs1.SetSiblingIndex(5);
                carImgs2.SetSiblingIndex(3);
                carImgs3.SetSiblingIndex(1);
                carImgs4.SetSiblingIndex(0);
                carImgs5.SetSiblingIndex(2);
                carImgs6.SetSiblingIndex(4);
                carImgs7.SetSiblingIndex(6);

                carImgs7.transform.position = Vector3.Lerp(carImgs7.transform.position, destination, 2.3f * Time.deltaTime);
                carImgs6.transform.position = Vector3.Lerp(carImgs6.transform.position, destination2, 2.3f * Time.deltaTime);
                carImgs3.transform.position = Vector3.Lerp(carImgs3.transform.position, destination3, 2.3f * Time.deltaTime);
                carImgs4.transform.position = Vector3.Lerp(carImgs4.transform.position, destination4, 2.3f * Time.deltaTime);
                carImgs1.transform.position = Vector3.Lerp(carImgs1.transform.position, destination5, 2.3f * Time.deltaTime);

                carImgs2.transform.localPosition = sol2;

                carImgs5.transform.localPosition = sag;

                carImage1.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage2.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage3.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage4.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage5.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage6.rectTransform.sizeDelta = new Vector2(750, 450);
                carImage7.rectTransform.sizeDelta = new Vector2(850, 510);
            }

        }

    }

    /// <summary>
    /// Steps the lap choice forward by one, wrapping after index 4. It then shows the matching
    /// marker and plays the click sound.
    /// </summary>
    public void LapState()
    {
        // The second test runs after the increment, so 3 → 4, and 4 → 5 → 0 within one call.
        if (SelLap < 5)
        {
            // herseyi 1 er 1 er artýr
            SelLap++;
        }
        if (SelLap >= 5)
        {
            SelLap = 0;
        }

        // Exactly one of Lap1..Lap5 stays enabled. The wrap above keeps SelLap inside 0..4, so one
        // branch always matches.
        if (SelLap == 0)
        {
            Lap1.enabled = true;
            Lap2.enabled = false;
            Lap3.enabled = false;
            Lap4.enabled = false;
            Lap5.enabled = false;
        }
        else if (SelLap == 1)
        {
            Lap1.enabled = false;
            Lap2.enabled = true;
            Lap3.enabled = false;
            Lap4.enabled = false;
            Lap5.enabled = false;
        }
        else if (SelLap == 2)
        {
            Lap1.enabled = false;
            Lap2.enabled = false;
            Lap3.enabled = true;
            Lap4.enabled = false;
            Lap5.enabled = false;
        }
        else if (SelLap == 3)
        {
            Lap1.enabled = false;
            Lap2.enabled = false;
            Lap3.enabled = false;
            Lap4.enabled = true;
            Lap5.enabled = false;
        }
        else if (SelLap == 4)
        {
            Lap1.enabled = false;
            Lap2.enabled = false;
            Lap3.enabled = false;
            Lap4.enabled = false;
            Lap5.enabled = true;
        }

        btnClickSound.Play();
    }

    /// <summary>
    /// Advances whichever list the current page shows: tracks on page 1, cars on page 3, nothing on
    /// page 2. It changes only the index, and Update animates the result.
    /// </summary>
    public void NextCar()
    {
        if (sectionCont == 1)
        {
            if (SelLevel < 3)
            {
                // herseyi 1 er 1 er artýr
                SelLevel++;
            }
            // This test runs after the increment, so 2 → 3 → 0 within one call.
            if (SelLevel >= 3)
            {
                SelLevel = 0;
            }
        }

        if (sectionCont == 3)
        {
            if (SelectCar < 7)
            {
                // herseyi 1 er 1 er artýr
                SelectCar++;
            }
            // Likewise 6 → 7 → 0 within one call.
            if (SelectCar >= 7)
            {
                //7. den sonra 0 a dön
                SelectCar = 0;
            }
        }
    }

    /// <summary>
    /// Mirror of NextCar: it steps the same index back, on the same pages.
    /// </summary>
    public void BackCar()
    {
        if (sectionCont == 1)
        {
            // Decrements first and wraps afterwards, so 0 → −1 → 2. For any in-range value the >=
            // 0 test holds.
            if (SelLevel >= 0)
            {
                SelLevel--;
            }

            if (SelLevel < 0)
            {
                SelLevel = 2;
            }
        }

        if (sectionCont == 3)
        {
            if (SelectCar >= 0)
            {
                SelectCar--;
            }

            // Car index 0 → −1 → 6 within one call.
            if (SelectCar < 0)
            {
                SelectCar = 6;
            }
        }

    }

    /// <summary>
    /// Leaves the garage. It sets the static fading.contGarage to 0, where StartGame sets 1, and
    /// gives fad the name "MainMenu" with sunset set. No scene is loaded in this method itself.
    /// </summary>
    public void BackSelector()
    {
        fading.contGarage = 0;
        fad.LevelName = "MainMenu";
        fad.sunset = true;
    }

    /// <summary>
    /// Returns to the car page without saving anything. SelLevel keeps its value for the next visit
    /// to the track page; the lap choice starts again at one lap there.
    /// </summary>
    public void SelectorBack()
    {
        // From the next frame Update runs the car branch, which also swaps buton1 back in.
        sectionCont = 3;

        selLapObj.SetActive(false);
        selLevelObj.SetActive(false);
        selCarObj.SetActive(true);
    }


    /// <summary>
    /// Confirm action for both pages. On the car page it saves the car and opens the track page. On
    /// the track page it saves the track and laps and sets fad.sunset, but only when the LevelOpen
    /// preference is at least SelLevel.
    /// </summary>
    public void StartGame()
    {
        // LevelOpen defaults to 0, so with no saved value only track 0 passes. Example: LevelOpen
        // 1 with SelLevel 2 fails, and since the else-if needs page 3, only the timer reset below
        // runs.
        if (PlayerPrefs.GetInt("LevelOpen") >= SelLevel && sectionCont == 1)
        {
            PlayerPrefs.SetInt("SelLevel", SelLevel);
            PlayerPrefs.SetInt("SelLap", SelLap);
            // lapControl and fading.contGarage are static fields, readable without a reference to
            // this object. fad.LevelName is not set here and keeps whatever value it already
            // holds.
            lapControl = SelLap;
            fading.contGarage = 1;
            fad.sunset = true;
        }
        else if (sectionCont == 3)
        {
            // The car is saved as soon as the player moves on, before any track is confirmed.
            PlayerPrefs.SetInt("SelectCar", SelectCar);

            selLevelObj.SetActive(true);
            selLapObj.SetActive(true);

            // Switching sectionCont makes Update, NextCar and BackCar act on tracks from their
            // next call.
            sectionCont = 1;

            selCarObj.SetActive(false);

            // The track page opens on one lap, shown by Lap1.
            SelLap = 0;
            Lap1.enabled = true;
            Lap2.enabled = false;
            Lap3.enabled = false;
            Lap4.enabled = false;
            Lap5.enabled = false;
        }

        // Runs on every call whichever branch ran, including when a locked track was refused.
        Timer.resetTimer();
    }


}
