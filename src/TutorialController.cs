/*
 * Runs a scripted tutorial. Start caches the screen's top edge, the three heart icons, the score
 * text, the suitcase mover and a cover panel, then launches StartTutorial. The coroutine drops one
 * coin of each value, a gremlin, another object and a travel card just above the screen. For the
 * last three it freezes time and the suitcase while a hint sits on the object until the mouse
 * button is released, and then it moves on to the France scene. The score and hearts are reached
 * through the static instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {


    /// <summary>
    /// Set in Awake, before any Start runs, so AddScore, LoseHeart and AddHeart can be reached
    /// without a reference.
    /// </summary>
    public static TutorialController instance;
    public AudioClip bgm;
    public GameObject money10;
    public GameObject money20;
    public GameObject money50;
    public GameObject gremlin;
    public GameObject travel;
    public GameObject other;

    List<GameObject> lives;
    /// <summary>
    /// Hearts shown; AddHeart caps it at 3, and below zero UpdateHeart shows no hearts.
    /// </summary>
    int life = 3;
    Text scoreText;
    float score;
    float yTopBorder;
    float xRightBorder;
    GameObject panel;
    SuitcaseMover suitcase;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        if (bgm)
        {
            Utility.instance.PlayBGM(bgm);
        }
        // Viewport (1,1) is the top-right corner, so spawned objects start one unit above the
        // visible area.
        Vector3 screenTopRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
        yTopBorder = screenTopRight.y;
        xRightBorder = screenTopRight.x;
        

        lives = new List<GameObject>();
        lives.Add(GameObject.Find("Life 1"));
        lives.Add(GameObject.Find("Life 2"));
        lives.Add(GameObject.Find("Life 3"));
        scoreText = GameObject.Find("Score Text").GetComponent<Text>();

        suitcase = GameObject.Find("Suitcase").GetComponent<SuitcaseMover>();

        panel = GameObject.Find("Panel");
        
        StartCoroutine( StartTutorial());
    }
    void UpdateAllScore()
    {
        scoreText.text = score.ToString();
    }
    public void AddScore(int scr)
    {
        score += scr;
        // Negative amounts are allowed but the total stays at zero or above; score 10 plus -30
        // gives 0.
        if (score < 0)
        {
            score = 0;
        }
        UpdateAllScore();
    }

    void UpdateHeart()
    {
        // Hides all three icons, then shows the first life of them, so life 2 leaves Life 1 and
        // Life 2 visible.
        for (int i = 0; i < 3; i++)
        {
            lives[i].SetActive(false);
        }
        for (int i = 0; i < life; i++)
        {
            lives[i].SetActive(true);
        }
    }
    public void LoseHeart()
    {
        life--;

        UpdateHeart();
    }
    public void AddHeart()
    {
        life++;
        if (life > 3)
        {
            life = 3;
        }
        UpdateHeart();
    }

    IEnumerator StartTutorial()
    {
        // Looked up before they are deactivated, since GameObject.Find does not return inactive
        // objects.
        GameObject tutor1 = GameObject.Find("tutor1");
        GameObject tutor2 = GameObject.Find("tutor2");
        GameObject tutor3 = GameObject.Find("tutor3");
        GameObject tutor4 = GameObject.Find("tutor4");

        tutor1.SetActive(false);
        tutor2.SetActive(false);
        tutor3.SetActive(false);
        tutor4.SetActive(false);

        // Input stays off while the panel covers the screen for two seconds.
        suitcase.enabled = false;

        yield return new WaitForSeconds(2f);

        panel.SetActive(false);

        tutor1.SetActive(true);
        Debug.Log("move suitcase");
        yield return new WaitUntilMouseButtonUp();
        tutor1.SetActive(false);
        suitcase.enabled = true;


        Debug.Log("get money");
        Instantiate(money10, new Vector3(3, yTopBorder + 1, 0), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        Instantiate(money20, new Vector3(-3, yTopBorder + 1, 0), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        Instantiate(money50, new Vector3(1.5f, yTopBorder + 1, 0), Quaternion.identity);

        yield return new WaitForSeconds(2f);

        Debug.Log("avoid gremlin");
        GameObject go = Instantiate(gremlin, new Vector3(0, yTopBorder + 1, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        // The hint goes wherever the gremlin is 0.7 seconds after spawning.
        tutor2.transform.position = go.transform.position;
        tutor2.SetActive(true);
        suitcase.enabled = false;

        // Time scale 0 halts scaled-time movement so the object stays under its hint; it is reset
        // to 1 before the next WaitForSeconds, which would not advance while frozen.
        Time.timeScale = 0;
        yield return new WaitUntilMouseButtonUp();
        Time.timeScale = 1;
        tutor2.SetActive(false);
        suitcase.enabled = true;

        yield return new WaitForSeconds(2f);

        Debug.Log("avoid random object");
        go = Instantiate(other, new Vector3(0, yTopBorder + 1, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        tutor3.transform.position = go.transform.position;
        tutor3.SetActive(true);
        suitcase.enabled = false;

        Time.timeScale = 0;
        yield return new WaitUntilMouseButtonUp();
        Time.timeScale = 1;
        tutor3.SetActive(false);
        suitcase.enabled = true;

        yield return new WaitForSeconds(2f);

        Debug.Log("get travel money card");
        go = Instantiate(travel, new Vector3(0, yTopBorder + 1, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        tutor4.transform.position = go.transform.position;
        tutor4.SetActive(true);
        suitcase.enabled = false;

        Time.timeScale = 0;
        yield return new WaitUntilMouseButtonUp();
        Time.timeScale = 1;
        tutor4.SetActive(false);
        suitcase.enabled = true;
        yield return new WaitForSeconds(2.5f);

        Utility.instance.ChangeScene("game france");
    }

}
