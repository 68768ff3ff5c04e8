/*
 * Steers a projectile at its Target and damages it on arrival. Update faces the target each frame
 * and, once the bullet has existed longer than shootDelay, moves it toward the target by up to
 * Speed times the frame time. FixedUpdate calls HitTarget within 0.75 units, which passes Damage
 * to the target's InvasionUnit, if any, and destroys the bullet. With no Target, or once the
 * target is destroyed, the bullet destroys itself in Update, so Target must be set before its
 * first Update.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float speed = 0;
    private float damage;
    private GameObject target = null;
    private float shootDelay = 0.5f; //Time before bullet actually comes out of enemy's gun
    private float timeAlive = 0;

    void Start()
    {

    }

    void Update()
    {
        timeAlive += Time.deltaTime;

        if(target != null)
        {
            transform.LookAt(target.transform);

            //Just make a visual delay before bullet is actually activated
            if(timeAlive > shootDelay)
            {
                if (target != null)
                {
                    // Example: Speed 10 in a 0.02 s frame gives a 0.2 unit step, and MoveTowards
                    // stops at the target rather than overshooting.
                    float step = speed * Time.deltaTime;
                    transform.position = Vector3.MoveTowards(transform.position, target.transform.position, step);
                }
                else
                    Destroy(gameObject);
            }
        }
        else
            Destroy(gameObject);

       
    }

    void FixedUpdate()
    {
        if (target != null)
        {
            float d = Vector3.Distance(transform.position, target.transform.position);
            
            if (d < 0.75f)
            {
                HitTarget();
            }
        }
    }

    private void HitTarget()
    {
        InvasionUnit unit = target.gameObject.GetComponent<InvasionUnit>();
        if (unit != null)
        {
            unit.Attacked(damage);
        }

        Destroy(this.gameObject);
    }

    #region Properties

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    public float Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    public GameObject Target
    {
        get { return target; }
        set { target = value; }
    }

    #endregion
}
