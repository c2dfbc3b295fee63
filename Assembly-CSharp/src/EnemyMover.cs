/*
 * A field object turned -90° about y that adds its own 3 units per second to the shared scroll. On
 * each start or wake it plays "fut", or "sprint" while the static isRunning is set, from a random
 * time in the clip.
 */
using RalroRo;
using RalroRo.Extensions;
using UnityEngine;

public class EnemyMover : BaseFieldObject
{
    private static float bonusspeed = 3.0f;
    
	private float currentbonusspeed = 3.0f;
	public static bool isRunning = false;

    protected override void Start()
    {
        base.Start();
	
	currentbonusspeed = bonusspeed;
	transform.rotation = Quaternion.Euler(0,-90,0);
	if(!isRunning){
	    animation["fut"].time = Random.Range(0.0f,animation["fut"].length);
	    animation.Play("fut");
	}
	else{
	    animation["sprint"].time = Random.Range(0.0f,animation["sprint"].length);
	    animation.Play("sprint");

	}
    }

    protected override void Update()
    {
        base.Update();

        if (sleeping)
        {
            return;
        }

        // Added after base.Update, so by default it moves at 15 + 3 = 18 units per second.
        transform.position = transform.position.AddX(Time.deltaTime * currentbonusspeed);
    }

    public override void WakeObject(){
	base.WakeObject();
    }
}
