/*
 * Controls the player's car in the main run. Start reads saved settings from PlayerPrefs (boss
 * state, engine type, car type and high score), finds the scene's UI objects, spawns two scrolling
 * hill backdrops and a two-row road strip, and creates a top banner ad. Update runs every frame:
 * it feeds the Animator, sets multispeed from boost decay, the keyboard or a touch, moves the car
 * vertically between about y -1.7 and 0, and scrolls and wraps the hills. A hit from a tagged
 * hazard either uses up health or ends the run, which saves the score and shows the banner and
 * retry button. The static members are shared through the class, and the static calls (setNotDead,
 * checkOverScore, HideAd) need Start to have assigned the UI references and the banner first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class playercontroller : MonoBehaviour {

	/// <summary>
	/// Vertical step rate in world units per second; Update multiplies it by Time.deltaTime, and
	/// the hill scroll also divides it by 50.
	/// </summary>
	public static float speed = 5;  //5
	/// <summary>
	/// Values used here: 1 when cruising, maxSpeed while right/D or a touch is held, 5 from a
	/// SpeedArrow, and 0 once dead; above maxSpeed it decays by 0.01 per frame.
	/// </summary>
	public static float multispeed = 1;
	public static int scoreInt = 0;
	/// <summary>
	/// Static, so Start does not reset it; if it is still true when Start runs again, the retry
	/// button is shown straight away.
	/// </summary>
	public static bool dead;
	public static int carType=0;
    /// <summary>
    /// Start sets this to true, and the first setNotDead call while alive clears it, so the banner
    /// is hidden once per Start.
    /// </summary>
    public static bool hideBannerOnce;

	Vector3 velX;
	Vector3 velY;
    /// <summary>
    /// Extra hits the car can take before a hit is fatal; Start resets it to 0 or 1.
    /// </summary>
    public static int playerHealth = 1;

    bool boosting;
    int engineType;
    int maxSpeed;

	bool touching;
	/// <summary>
	/// Records which hill copy sits at x=0 after the last wrap; 0 means grassBack[0] is the one
	/// watched for leaving the screen.
	/// </summary>
	int backgroundOrder;

    GameObject pinky;
	public static GameObject retryBTN;
	GameObject scoreBack;
    public static GameObject BackBTN;
    List<GameObject> roadArr;
    List<GameObject> grassBack;
    public static Text ScoreText;
    Text ScoreType;
    public static Text NewScore;

	[SerializeField]
    private static BannerView bannerView;
    AdRequest request;
    public static GameObject heart1;
    // Use this for initialization

	void Start () {
        pinky = new GameObject();
        retryBTN = new GameObject();
        scoreBack = new GameObject();
        roadArr = new List<GameObject>();
        grassBack = new List<GameObject>();

        heart1 = new GameObject();
        heart1 = GameObject.Find("Heart1");

        // Health defaults to 0, so the first hit kills; it is 1 only when "Boss1" holds
        // "Defeated", which playercontrollerBoss writes after beating the boss.
        playerHealth = 0;
        string newKey = "Boss1";
        string bossState = "";
        if (PlayerPrefs.HasKey(newKey))
        {
            bossState = PlayerPrefs.GetString(newKey);
        }

        if (bossState == "Defeated")
        {
            playerHealth = 1;
        }
        
		// The per-frame steps below are counted in frames, so at 30 fps a boost of 5 decays to
		// maxSpeed 2 in 300 frames, about 10 seconds.
		Application.targetFrameRate = 30;

        engineType = GetEngineType();
        maxSpeed = 2;

        // Engine 0 gives 2, 1 gives 4 and 2 gives 8; any other stored value keeps the default of
        // 2.
        if (engineType == 0)
        {
            maxSpeed = 2;
        }
        else if (engineType == 1)
        {
            maxSpeed = 4;
        }
        else if (engineType == 2)
        {
            maxSpeed = 8;
        }

        GetCarType();
        anim = GetComponent<Animator>();


        pinky = GameObject.Find("diep_0");
		retryBTN = GameObject.Find ("RetryButton");
		scoreBack = GameObject.Find ("ScoreBack");
        ScoreText = GameObject.Find("PointsText").GetComponent<Text>();
        ScoreType = GameObject.Find("ScoreType").GetComponent<Text>();
        NewScore = GameObject.Find("OldScore").GetComponent<Text>();
        BackBTN = GameObject.Find("BackBTN");

        // Both buttons start hidden; a fatal hit shows retry, and Update shows BackBTN on every
        // frame while dead.
        retryBTN.SetActive(false);
        BackBTN.SetActive(false);

		// The two hill copies sit 17.59 apart, the same width the wrap check in Update uses, so
		// they tile edge to edge.
		GameObject tempgrass = Instantiate (GameObject.Find ("grasshill_back"), new Vector3 (0f, 1f, 0f), Quaternion.identity);
        grassBack.Add(tempgrass);
		tempgrass = Instantiate (GameObject.Find ("grasshill_back2_pixel"), new Vector3 (17.59f, 1f, 0f), Quaternion.identity);
        grassBack.Add(tempgrass);

        // 20 columns spaced 0.96 apart, starting at x=-7 (so the last column is at 11.24), in rows
        // at y -0.5 and -1.46, which gives 40 tiles; this class never moves them.
        for (int i = 0; i < 20; i++)
        {
			GameObject roadTile = Instantiate(GameObject.Find("roadtile"), new Vector3(-7f + i*0.96f , -0.5f , 0f), Quaternion.identity);
			roadArr.Add(roadTile);
			roadTile = Instantiate(GameObject.Find("roadtile"), new Vector3(-7f + i*0.96f , -1.46f , 0f), Quaternion.identity);
			roadArr.Add(roadTile);
        }

        #region Ads Initiate
        // The banner is only loaded and shown on a fatal hit, and that same request is reused for
        // every LoadAd.
        bannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", AdSize.Banner, AdPosition.Top);
        request = new AdRequest.Builder().Build();
        hideBannerOnce = true;
        #endregion

        // Fills NewScore with the stored high score before the score line is drawn.
        GetScore();
        gameObject.GetComponent<SpriteRenderer>().sprite =Resources.Load("86cool", typeof(Sprite)) as Sprite;
        ScoreText.text = "Score " + scoreInt;
        if (dead)
        {
            retryBTN.SetActive(true);
        }

    }
	
    /// <summary>
    /// Only acts once dead is already false, so a caller has to clear dead first; it then hides
    /// retry and, on its first call since Start, hides the banner.
    /// </summary>
    public static void setNotDead()
    {
        if(!dead)
        {
            retryBTN.SetActive(false);
            if (hideBannerOnce)
            {
                bannerView.Hide();
                hideBannerOnce = false;
            }
        }
    }

    /// <summary>
    /// NewScore.text must hold an integer, as GetScore and SaveScore write it; for example, 120
    /// shown with scoreInt 150 becomes 150.
    /// </summary>
    public static void checkOverScore()
    {
        if (int.Parse(NewScore.text) < scoreInt)
        {
            NewScore.text = scoreInt.ToString();
        }
        ScoreText.text = "Score " + scoreInt;
    }

    /// <summary>
    /// Returns 0 when no engine type is saved.
    /// </summary>
    public static int GetEngineType()
    {
        string key = "engineType";
        int engineType = 0;
        if (PlayerPrefs.HasKey(key))
        {
            engineType = PlayerPrefs.GetInt(key);
        }
        return engineType;
    }


    Animator anim;

	void Update () 
	{

        // The heart is hidden as soon as health drops below 1, and nothing in this class shows it
        // again.
        if (playerHealth < 1)
        {
            heart1.SetActive(false);
        }

        anim.SetBool("dead", dead);
        anim.SetInteger("carType", carType);
        anim.SetBool("Boost", boosting);

        if (dead)
        {
            multispeed = 0;
            BackBTN.SetActive(true);
        }
        else
        {
            // A SpeedArrow boost decays only while it is above maxSpeed. With maxSpeed 4, 5 falls
            // to 4 in 100 frames with boosting true; with maxSpeed 8, 5 is not above it, so on the
            // next frame the keyboard branch overwrites it with 1 or 8.
            if (multispeed > maxSpeed)
            {
                multispeed -= 0.01f;
                boosting = true;
            }
            else
            {
                if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
                {
                    multispeed = maxSpeed;
                    boosting = false;
                }
                else
                {
                    multispeed = 1;
                    boosting = false;
                }
            }
        }





        // Up works only while y < 0 and down only while y > -1.7, each in a step of
        // speed*deltaTime (about 0.167 at 30 fps), so y can end up one step past either bound.
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            if(transform.position.y < 0 && !dead)
                velY = Vector3.up*speed*Time.deltaTime;
        }


        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            if(transform.position.y > -1.7 && !dead)
                velY = Vector3.down*speed*Time.deltaTime;
        }

        if(Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel("mainmenu");
        }

        // The hills move at speed/50, which is 0.1 units per second, so one copy takes about 176
        // seconds to travel 17.59.
        if(!dead)
        {
            grassBack[0].transform.position += (Vector3.left * (speed*Time.deltaTime))/50;
            grassBack[1].transform.position += (Vector3.left * (speed*Time.deltaTime))/50;
        }
	
        // Once the watched copy passes x=-17.59, both copies snap back to x=0 and x=17.59 with
        // their roles swapped, and the other copy is watched next.
        if(backgroundOrder == 1)
        {
            if(grassBack[1].transform.position.x<-17.59f)
            {
                grassBack[1].transform.position = new Vector3(17.59f,1f,0f);
                grassBack[0].transform.position = new Vector3(0f,1f,0f);
                backgroundOrder = 0;
            }
        }
        else
        {
            if(grassBack[0].transform.position.x<-17.59f)
            {
                grassBack[0].transform.position = new Vector3(17.59f,1f,0f);
                grassBack[1].transform.position = new Vector3(0f,1f,0f);
                backgroundOrder = 1;
            }
        }


    	if(!Input.anyKey)
    	{
    		velX = Vector3.zero;
    		velY = Vector3.zero;
    	}

        // The keyboard step is applied first and velY is then cleared, so the touch step starts
        // from zero and nothing carries over to the next frame.
        transform.position += velY;

        velY = Vector3.zero;

        // Only the first touch counts. Holding it sets maxSpeed unless a boost is decaying, and
        // any other phase (Began, Ended, Canceled) sets 1.
        if (!dead && Input.touchCount > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Stationary || Input.touches[0].phase == TouchPhase.Moved)
            {
                Touch touch = Input.GetTouch(0);
                Vector2 touchPosition = touch.position;
                Vector3 wp = Camera.main.ScreenToWorldPoint(touchPosition);

                if (!boosting)
                {
                    multispeed = maxSpeed;
                }

                // The 0.1 dead zone is checked first, and then the finger must be more than one
                // step away. With a step of 0.167 and the car at -1, a finger at -0.85 passes the
                // dead zone but not -0.833, so the car stays put.
                if (wp.y > transform.position.y + 0.1 || wp.y < transform.position.y - 0.1)
                {
                    if (wp.y > transform.position.y + speed * Time.deltaTime && transform.position.y < 0)
                    {
                        velY = Vector3.up * speed * Time.deltaTime;
                    }
                    else if (wp.y <= transform.position.y - speed * Time.deltaTime && transform.position.y > -1.7)
                    {
                        velY = Vector3.down * speed * Time.deltaTime;
                    }
                }
                transform.position += velY;
            }
            else
            {
                multispeed = 1;
            }
        }

		// Sets z equal to y, so a car at y -1.5 sits at z -1.5, nearer a camera looking along +z
		// than one at y -0.5.
		Vector3 temp = transform.position;
		temp.z = transform.position.y;
		transform.position = temp;
	}

    /// <summary>
    /// If no high score is saved, NewScore keeps whatever text the scene gave it.
    /// </summary>
    void GetScore()
    {
        string key = "highscore";
        if (PlayerPrefs.HasKey(key))
        {
            int score = PlayerPrefs.GetInt(key);
            NewScore.text = score.ToString();
        }
    }

    /// <summary>
    /// Car type 1 gets a centred 0.29 x 0.14 collider; other types keep the collider's existing
    /// size. Without a saved key, carType keeps its earlier static value.
    /// </summary>
    void GetCarType()
    {
        string key = "carType";
        if (PlayerPrefs.HasKey(key))
        {
            carType = PlayerPrefs.GetInt(key);
        }

        if (carType == 1)
        {
            BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();

            if (box != null)
            {
                box.size = new Vector2(0.29f, 0.14f);
                box.offset = new Vector2(0, 0);
            }
        }
    }

    public static void HideAd()
    {
        bannerView.Hide();
    }

    //Touching another object with a seperate component - OnTriggerEnter2D
    void OnTriggerEnter2D(Collider2D coll)
    {
        // Both hazard tags take the same path. The dead guard ignores later triggers, and the
        // decrement still runs on the fatal hit, which leaves health at -1.
        if (coll.gameObject.tag == "redCar" && !dead)
        {
            // With one life, the first hit only takes health from 1 to 0; the next hit ends the
            // run. Once dead, later hits do nothing.
            if (playerHealth < 1)
            {
                bannerView.LoadAd(request);
                bannerView.Show();
                dead = true;
                multispeed = 0;
                GetComponent<AudioSource>().Play();
                SaveScore();
                retryBTN.SetActive(true);
            }

            playerHealth--;
        }

        else if (coll.gameObject.tag == "DIEP" && !dead)
        {
            if (playerHealth < 1)
            {
                bannerView.LoadAd(request);
                bannerView.Show();
                dead = true;
                multispeed = 0;
                GetComponent<AudioSource>().Play();
                SaveScore();
                retryBTN.SetActive(true);
            }

            playerHealth--;
        }

        else if (coll.gameObject.tag == "SpeedArrow")
        {
            multispeed = 5;
        }
    }

    /// <summary>
    /// A tie keeps the old score; for example, stored 300 with a run of 250 shows 300 with "Old
    /// Score". PlayerPrefs.Save is called only when a stored score is beaten.
    /// </summary>
    void SaveScore()
    {
        string key = "highscore";

        if (PlayerPrefs.HasKey(key))
        {
            int getScore = PlayerPrefs.GetInt(key);
            if (getScore < scoreInt)
            {
                PlayerPrefs.SetInt(key, scoreInt);
                NewScore.text = scoreInt.ToString();
                ScoreType.text = "New Score";
                PlayerPrefs.Save();
            }
            else
            {
                NewScore.text = getScore.ToString();
                ScoreType.text = "Old Score";
            }

        }
        else
        {
            PlayerPrefs.SetInt(key, scoreInt);
            NewScore.text = scoreInt.ToString();
            ScoreType.text = "New Score";
        }

    }

}
