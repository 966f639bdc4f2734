/*
 * Controls the car in the boss level, reusing the main controller's speed, steering and
 * hill-scroll logic, with hills at y 1.8 and no health or ads. Any of three hazard tags ends the
 * run on the first hit. When BossCarScript.bossHealth reaches 0, Update pays 500 money once,
 * stores the "Boss1" defeat that playercontroller.Start reads to grant a life, and stops the car
 * and the scrolling. Any held touch can steer, not just the first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class playercontrollerBoss : MonoBehaviour {

	public static float speed = 5;  //5
	public static float multispeed = 1;
	public static int scoreInt = 0;
	public static bool dead;
	public static int carType=0;
    /// <summary>
    /// Cleared in Start and set once when the boss reaches 0 health, so the payout runs once per
    /// Start; it also freezes speed and the hills the way dead does.
    /// </summary>
    public static bool rewarded = false;
    /// <summary>
    /// The money text and cash icon are hidden in Start and shown only when the reward is paid.
    /// </summary>
    Text MoneyText;
    Image cashImage;
	Vector3 velX;
	Vector3 velY;

    bool boosting;
    int engineType;
    int maxSpeed;

	bool touching;
	int backgroundOrder;

	GameObject pinky;
	public static GameObject retryBTN;
	GameObject scoreBack;
    public static GameObject BackBTN;
    List<GameObject> roadArr;
    List<GameObject> grassBack;

    Text ScoreType;

    Animator anim;

	// Use this for initialization
	void Start () {

		pinky = new GameObject();
		retryBTN = new GameObject();
		scoreBack = new GameObject();
        roadArr = new List<GameObject>();
        grassBack = new List<GameObject>();
        // dead is not reset here, so a run that died keeps showing retry after a reload.
        rewarded = false;
		Application.targetFrameRate = 30;

        engineType = GetEngineType();
        maxSpeed = 2;

        // The engine mapping is the same as in the main controller: 0 gives 2, 1 gives 4, 2 gives
        // 8, and anything else gives 2.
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
        ScoreType = GameObject.Find("ScoreType").GetComponent<Text>();
        BackBTN = GameObject.Find("BackBTN");
        
        retryBTN.SetActive(false);
        BackBTN.SetActive(false);

        // The hills start at y=1.8 here, and the wrap in Update puts them back there.
        GameObject tempgrass = Instantiate(GameObject.Find("grasshill_back"), new Vector3(0f, 1.8f, 0f), Quaternion.identity);
        grassBack.Add(tempgrass);
        tempgrass = Instantiate(GameObject.Find("grasshill_back2_pixel"), new Vector3(17.59f, 1.8f, 0f), Quaternion.identity);
        grassBack.Add(tempgrass);

        // 40 road tiles in two rows at y -0.5 and -1.46, starting at x=-7 and spaced 0.96; this
        // class never moves them.
        for (int i = 0; i < 20; i++)
        {
			GameObject roadTile = Instantiate(GameObject.Find("roadtile"), new Vector3(-7f + i*0.96f , -0.5f , 0f), Quaternion.identity);
			roadArr.Add(roadTile);
			roadTile = Instantiate(GameObject.Find("roadtile"), new Vector3(-7f + i*0.96f , -1.46f , 0f), Quaternion.identity);
			roadArr.Add(roadTile);
        }

        GetScore();
        gameObject.GetComponent<SpriteRenderer>().sprite =Resources.Load("86cool", typeof(Sprite)) as Sprite;
		MoneyText = GameObject.Find ("monText").GetComponent<Text> ();
        cashImage = GameObject.Find("cashImage").GetComponent<Image>();
        MoneyText.enabled = false;
        cashImage.enabled = false;
        if(dead)
        {
            retryBTN.SetActive(true);
        }
	}

    /// <summary>
    /// Unlike the main controller, this only hides retry; there is no banner here.
    /// </summary>
    public static void setNotDead()
    {
        if(!dead)
        {
            retryBTN.SetActive(false);
        }
    }

    public static void checkOverScore()
    {
    }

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

	void Update () {

		// The test is for exactly 0. scoreInt is set to 500 only so SaveMon adds it to the stored
		// money (for example, 1200 becomes 1700), and it is then reset to 0.
		if (BossCarScript.bossHealth == 0 && !rewarded) {
			scoreInt = 500;
			rewarded = true;

            MoneyText.enabled = true;
            cashImage.enabled = true;
			SaveMon ();
			SaveBoss1Defeat();
			scoreInt = 0;
		}

        anim.SetBool("dead", dead);
        anim.SetInteger("carType", carType);
        anim.SetBool("Boost", boosting);

        // After the reward, speed is pinned at 0 and the back button stays visible, just as after
        // death.
        if (dead || rewarded)
        {
            multispeed = 0;
            BackBTN.SetActive(true);
        }
        else
        {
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


        // The keyboard steering checks only dead, so the car can still move up and down after the
        // reward.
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

        if(!dead && !rewarded)
        {
            grassBack[0].transform.position += (Vector3.left * (speed*Time.deltaTime))/50;
            grassBack[1].transform.position += (Vector3.left * (speed*Time.deltaTime))/50;
        }
	
        // The wrap matches the main controller's, but it resets to y 1.8, so the hills stay where
        // Start placed them.
        if(backgroundOrder == 1)
        {
            if(grassBack[1].transform.position.x<-17.59f)
            {
                grassBack[1].transform.position = new Vector3(17.59f,1.8f,0f);
                grassBack[0].transform.position = new Vector3(0f,1.8f,0f);
                backgroundOrder = 0;
            }
        }
        else
        {
            if(grassBack[0].transform.position.x<-17.59f)
            {
                grassBack[0].transform.position = new Vector3(17.59f,1.8f,0f);
                grassBack[1].transform.position = new Vector3(0f,1.8f,0f);
                backgroundOrder = 1;
            }
        }


    	if(!Input.anyKey)
    	{
    		velX = Vector3.zero;
    		velY = Vector3.zero;
    	}

        if (!touching)
        {
            transform.position += velY;
        }
        else
        {
            transform.position -= velX;
            transform.position -= velY;
            touching = false;
        }

        velY = Vector3.zero;

        // A touch that is not held sets multispeed to 1, but a held touch later in the list
        // overwrites that with maxSpeed before the loop breaks.
        if(!dead && !rewarded)
        {
        	// Any finger can steer, but only the first held one steps the car in a frame.
        	foreach (Touch touch in Input.touches) 
        	{
        		if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
        		{
        			Vector2 touchPosition = touch.position;
        			Vector3 wp = Camera.main.ScreenToWorldPoint(touchPosition);

                      if (!boosting)
                      {
                          multispeed = maxSpeed;
                      }

                      if (wp.y > transform.position.y + 0.1 || wp.y < transform.position.y - 0.1)
                      {
                          // With a step of about 0.167, the car at y -1 moves up for a finger at
                          // -0.8 but not for one at -0.85, which lies inside one step.
                          if (wp.y > transform.position.y + speed*Time.deltaTime && transform.position.y < 0)
                          {
                              velY = Vector3.up * speed * Time.deltaTime;
                          } 
                          else if (wp.y <= transform.position.y - speed * Time.deltaTime && transform.position.y > -1.7)
                          {
                              velY = Vector3.down * speed * Time.deltaTime;
                          }
                      }

				    transform.position += velY;
				    break;
        		} 
        		else 
        		{
        			multispeed = 1;
        	    }
        	}
        }

		// Sets z equal to y, as in the main controller, so depth follows the car's height.
		Vector3 temp = transform.position;
		temp.z = transform.position.y;
		transform.position = temp;
	}

    void GetScore()
    {
        string key = "highscore";
        if (PlayerPrefs.HasKey(key))
        {
            int score = PlayerPrefs.GetInt(key);
        }
    }

    /// <summary>
    /// Car type 1 gets a centred 0.29 x 0.14 collider; without a saved key, carType keeps its
    /// earlier static value.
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

    /// <summary>
    /// Both branches write "Defeated", which gives the player one extra hit in playercontroller;
    /// only the branch where the key already exists calls Save.
    /// </summary>
    void SaveBoss1Defeat()
    {
        string key = "Boss1";
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, "Defeated");
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString(key, "Defeated");
        }
    }

	/// <summary>
	/// Adds scoreInt to the stored money and writes the total only if it is larger, so a scoreInt
	/// of 0 writes nothing.
	/// </summary>
	void SaveMon()
	{
		int monInt = GetMon ();
		string key = "mon";

		scoreInt = scoreInt + monInt;
		if (PlayerPrefs.HasKey(key))
		{
			int getMon = PlayerPrefs.GetInt(key);
			if (getMon < scoreInt)
			{
				PlayerPrefs.SetInt(key, scoreInt);
				PlayerPrefs.Save();
			}
		}
		else
		{
			PlayerPrefs.SetInt(key, scoreInt);
		}
	}

	/// <summary>
	/// Returns 0 when no money is saved yet.
	/// </summary>
	int GetMon()
	{
		string key = "mon";
		int monsy =0;
		if (PlayerPrefs.HasKey(key)) {
			monsy = PlayerPrefs.GetInt (key);
		}
		return monsy;
	}

    /// <summary>
    /// Only the ScoreType label shows the result here; a tie keeps "Old Score", and Save is called
    /// only when a stored score is beaten.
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
                ScoreType.text = "New Score";
                PlayerPrefs.Save();
            }
            else
            {
                ScoreType.text = "Old Score";
            }
        }
        else
        {
            PlayerPrefs.SetInt(key, scoreInt);
            ScoreType.text = "New Score";
        }
    }

    public static void HideAd()
    {
    }

    /// <summary>
    /// Each hazard tag ends the run on the first hit, and the dead guard makes later hazard
    /// triggers do nothing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "redCar" && !dead)
        {
            dead = true;
            multispeed = 0;
            GetComponent<AudioSource>().Play();
            SaveScore();
            retryBTN.SetActive(true);
        }
        else if (coll.gameObject.tag == "DIEP" && !dead)
        {
            dead = true;
            multispeed = 0;
            GetComponent<AudioSource>().Play();
            SaveScore();
            retryBTN.SetActive(true);
        }
        else if (coll.gameObject.tag == "Spikes" && !dead)
        {
            dead = true;
            multispeed = 0;
            GetComponent<AudioSource>().Play();
            SaveScore();
            retryBTN.SetActive(true);
        }
        else if (coll.gameObject.tag == "SpeedArrow")
        {
            multispeed = 5;
        }
    }
}
