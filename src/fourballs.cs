/*
 * Keeps this object spinning 1 degree per frame and hovering 0.5 units above the parent's
 * groundedcheck child; after AttackMode it flies right at five times speed until past x = 15, then
 * hovers again.
 */
using UnityEngine;

public class fourballs : MonoBehaviour {

    Transform bossjoker;

    public MonsterWeapon[]  balls;
    public Transform[]  ballsTrans;

    private bool attack;
    public float speed = 2;

    // Use this for initialization
    void Start () {
        bossjoker = transform.parent.FindChild("groundedcheck");

        // Detached after the lookup so it stops inheriting the parent's movement.
        transform.parent = null;


    }

    // Update is called once per frame
    void Update()
    {
        if (!attack)
        {
            gameObject.transform.position = bossjoker.position + new Vector3(0,0.5f);
           
        }
        else
        {
            transform.position += Vector3.right * speed * Time.deltaTime *5;
            if (transform.position.x > 15)
            {
                attack = false;
            }
        }

       transform.RotateAround(transform.position, new Vector3(0, 0, 3), 1f);
    }



    //boss开始攻击
    public void AttackMode()
    {
        attack = true;

    }



}
