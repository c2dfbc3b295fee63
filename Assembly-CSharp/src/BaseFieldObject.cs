/*
 * Base for objects that move along +x each frame at the shared static speed. Once an object is
 * past x = 5, or Stop is called, it is deactivated and handed to EnemyPool, once per sleep.
 * WakeObject resets rotation, reactivates it and reruns the virtual Start to clear the sleeping
 * flag.
 */
using RalroRo;
using RalroRo.Extensions;
using UnityEngine;

public class BaseFieldObject : RalroRoBehaviour
{
    public static float speed = 15;
    protected bool sleeping;
    public bool alwaysCenter;
    public float nextObjectDelay = 5;
    public float spawnBonusHeight;

    protected virtual void Start()
    {
        sleeping = false;
    }

    public void Stop()
    {
        SleepObject();
    }

    protected virtual void Update()
    {
        if (sleeping)
        {
            return;
        }

        if (cachedTransform.position.x > 5)
        {
            SleepObject();
        }

        cachedTransform.position = cachedTransform.position.AddX(Time.deltaTime * speed);
    }

    private void SleepObject()
    {
        if (cachedGameObject != null)
        {
            // The sleeping check keeps a repeated sleep from adding the same object to the pool
            // twice.
            if (!sleeping)
            {
                EnemyPool.AddObject(this);
            }

            sleeping = true;
            cachedGameObject.SetActive(false);
        }
    }

    public virtual void WakeObject()
    {
        cachedTransform.rotation = Quaternion.identity;
        cachedGameObject.SetActive(true);
        Start();
    }

    protected virtual void OnTriggerEnter(Collider col)
    {

    }

}
