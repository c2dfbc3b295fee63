/*
 * Runs the match scene. Awake publishes the instance that the static methods use, and Start stores
 * a random SelectedTeam and calls Refresh. Through SetTeam, Refresh lays out the team's
 * per-variant counts, shows one random variant in each of five groups wearing the team texture,
 * skins the ball and restarts Play. Play waits out the intro animation, then swaps cameras, hides
 * the intro objects and starts the level.
 */
using RalroRo;
using RalroRo.Extensions;
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour
{

    public const string ClassName = "GameControl";

    public int index;

    /// <summary>
    /// Variant index per slot: SetTeam lays out counts for variants 0-7 in order, so counts 3,2,5
    /// give 0,0,0,1,1,2,2,2,2,2. The eight counts must sum to at most 10; unused slots stay 0.
    /// </summary>
    public int[] Enemies;

    public GameObject Game;

    public GameObject MenuElements;

    public GameObject stadion;

    public GameObject GUI_640;

    public GUITexture FadeWhite;

    /// <summary>
    /// Each group needs an entry for every variant index that appears in Enemies.
    /// </summary>
    public GameObject[] p1;
    public GameObject[] p2;
    public GameObject[] p3;
    public GameObject[] p4;
    public GameObject[] p5;
    public GameObject ball, anim;
    public GameObject camera1, camera2;
    public Renderer SpeedTram1, SpeedTram2;
    /// <summary>
    /// Int Random.Range excludes its upper bound, so each pick is a slot from 0 to 9.
    /// </summary>
    public int rand1, rand2, rand3, rand4, rand5;

    private static GameObject MenuElement;

    public GameObject[] allGameObjects;

    public static bool ButtonClick;

    public static bool Ready;

    private int i;
    
    /// <summary>
    /// Set in Awake; Refresh, EnableSpeedTram and DisableSpeedTram all reach the scene through it.
    /// </summary>
    public static GameControl instance = null;

    void Awake()
    {
	instance = this;
    }

	void Start () 
    {

        UserData.Instance.SelectedTeam = Teams.RandomKey();
        Refresh();

        camera2.SetActive(false);
        
	Level.Reset();
	GameManager.SetDefault();
	AudioManager.Assets_sfx_selected_InGame_fans_mp3.Play();
	AudioManager.Assets_sfx_selected_InGame_ingame_loop_mp3.Play();
	AudioManager.Assets_sfx_selected_InGame_BallKick_mp3.Play();
    }

    private void CountryLoaded(string country)
    {
        UserData.Instance.SelectedTeam = country;
        Refresh();
    }

    private void OnPopUpCallBack(bool ok)
    {
        Debug.Log("clicked: " + ok);
    }

    void Update()
    {

    }

    public static void Refresh()
    {
        instance.SetTeam();
    }

    public void SetTeam()
    {
        Enemies = new int[10];

        rand1 = Random.Range(0, 10);
	rand2 = Random.Range(0, 10);
	rand3 = Random.Range(0, 10);
	rand4 = Random.Range(0, 10);
	rand5 = Random.Range(0, 10);

        index = 0;
        
        for (int j = 0; j < 8; j++)
            for (int i = 0; i < Teams.Get(UserData.Instance.MyTeam).Eloszlas[j]; i++)
            {
                Enemies[index] = j;
                index++;
            }
	ball.renderer.material.mainTexture = (Texture2D)Resources.Load("labdak/" + Balls.balls[UserData.Instance.ActiveBall]._texture.ToLower());
	ball.renderer.material.SetTexture("_BumpMap", (Texture2D)Resources.Load("labdak/" + Balls.balls[UserData.Instance.ActiveBall]._normal.ToLower()));
	
	    // Hiding every variant first keeps a repeated Refresh from leaving an earlier pick
	    // visible.
	    foreach(GameObject p in p1){
		p.SetActive(false);
	    }
	    foreach(GameObject p in p2){
		p.SetActive(false);
	    }
	    foreach(GameObject p in p3){
		p.SetActive(false);
	    }
	    foreach(GameObject p in p4){
		p.SetActive(false);
	    }
	    foreach(GameObject p in p5){
		p.SetActive(false);
	    }
	
	    p1[Enemies[rand1]].SetActive(true);
	    p2[Enemies[rand2]].SetActive(true);
	    p3[Enemies[rand3]].SetActive(true);
	    p4[Enemies[rand4]].SetActive(true);
	    p5[Enemies[rand5]].SetActive(true);
	
	    // Loaded once by its Resources path and shared by all five shown objects.
	    Texture2D mez = (Texture2D)Resources.Load(Teams.Get(UserData.Instance.MyTeam).Mez);
	
	    p1[Enemies[rand1]].renderer.material.mainTexture = mez;
	    p2[Enemies[rand2]].renderer.material.mainTexture = mez;
	    p3[Enemies[rand3]].renderer.material.mainTexture = mez;
	    p4[Enemies[rand4]].renderer.material.mainTexture = mez;
	    p5[Enemies[rand5]].renderer.material.mainTexture = mez;
	
	anim.animation.Play("Looping");
	// Started by name, so Refresh can stop an earlier run and start it again.
	StopCoroutine("Play");
	StartCoroutine("Play");
    
    }

    public IEnumerator Play()
    {
	
	// Waits while any clip on anim is playing, so the level starts only after the crossfaded intro
	// ends.
	anim.animation.CrossFade("Take 001");
	while (anim.animation.isPlaying)
	    yield return null;
	
	camera1.SetActive(false);
	camera2.SetActive(true);
	anim.SetActive(false);
	stadion.SetActive(false);
	Level.StartGame();
    }

	private IEnumerator Fadein()
	{
		
		// 21 steps of -0.1 alpha, one per frame, take a fully opaque overlay to zero within the
		// first 10.
		int i = 0;
        while (i <= 20)
        {
            FadeWhite.color = FadeWhite.color.AddAlpha(-0.1f);
            i++;
            yield return 0;
        } 
        
        FadeWhite.gameObject.SetActive(false);
		
	}

	private IEnumerator Fadeout()
	{
		// 41 steps of +0.05 alpha, one per frame, bring a transparent overlay to opaque within 20.
		int i = 0;
		FadeWhite.gameObject.SetActive(true);
        while (i <= 40)
        {
			FadeWhite.color = FadeWhite.color.AddAlpha(0.05f);
            i++;
            yield return 0;
        } 
	}
    
    
        public IEnumerator WinAnim()
    {
        
	// Without a player win nothing plays, and the coroutine ends after one frame.
	if(Level.PlayerScore > Level.EnemyScore){
	    
	    anim.SetActive(true);
	    stadion.SetActive(true);
	    camera1.SetActive(true);
	    anim.animation.Play("win");
	    
	    // Over about one second the camera viewport grows from a zero-size point at screen centre
	    // (0.5, 0.5) to full screen; Lerp clamps t past 1.
	    float t = 0.0f;
	    while(t < 1.0f){
		t += Time.deltaTime;
		camera1.camera.rect = new Rect(Mathf.Lerp(0.5f,0.0f,t),Mathf.Lerp(0.5f,0.0f,t),Mathf.Lerp(0.0f,1.0f,t),Mathf.Lerp(0.0f,1.0f,t));
		yield return null;
	    }
	    
	    camera2.SetActive(false);
	    yield return new WaitForSeconds(2.0f);
	}
	yield return null;
    }
    

    public static void EnableSpeedTram(float value)
    {
	// Alpha rises 0.01 per unit above 15: a value of 40 gives 0.25, and 15 or less gives zero or
	// below.
	float alpha = (value-15f)/100;
	instance.SpeedTram1.gameObject.SetActive(true);
        instance.SpeedTram2.gameObject.SetActive(true);
        instance.SpeedTram1.material.color = Color.white.SetAlpha(alpha);
        instance.SpeedTram2.material.color = Color.white.SetAlpha(alpha);
    }

    public static void DisableSpeedTram(float value)
    {
        instance.SpeedTram1.gameObject.SetActive(false);
        instance.SpeedTram2.gameObject.SetActive(false);
    }

}
