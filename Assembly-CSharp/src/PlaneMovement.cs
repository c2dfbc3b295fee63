/*
 * Each frame scrolls the texture along v at 0.31 of Level.StaticMovementSpeed, wrapping the shared
 * static offset into 0-1. It adds 0.64 of that speed to Level's distance counters and sets a
 * global shader vector whose x swings from -50 to 50 and back every 20 seconds.
 */
using UnityEngine;

public class PlaneMovement : MonoBehaviour {
    public static float offset;

    Vector4 gorbe;
    float off;

    float ponttav;

	// Use this for initialization
	void Start () {
        offset = 0;
        ponttav = Balls.balls[UserData.Instance.ActiveBall].pont_tav;
	}
	
	// Update is called once per frame
	void Update () {
        gorbe.y= -20;
        gorbe.x = Mathf.PingPong(Time.time*10,100)-50;
	    off+=Time.deltaTime* Level.StaticMovementSpeed*0.31f;
        offset += Time.deltaTime * Level.StaticMovementSpeed*0.31f;
              if (offset > 1) offset--;
        Level.MetersTraveled += Time.deltaTime * Level.StaticMovementSpeed * 0.64f;
        Level.Meters = Mathf.RoundToInt(Level.MetersTraveled);

        renderer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
        Shader.SetGlobalVector("_QOffset", gorbe);
	}
}
