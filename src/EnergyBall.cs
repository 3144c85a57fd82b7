/*
 * A pickup that pauses for half a second, then flies to its player's weapon slider and adds energy
 * to that player's weapon when it arrives. JoyStick means player 1; any other controller means
 * player 2.
 */
using UnityEngine;
using System.Collections;

public class EnergyBall : MonoBehaviour
{
    public float speed = 5;
    public int energy = 10;
    public JoyControl controller;

    Vector2 targetPos;
    bool fly;

    // Use this for initialization
    void Start()
    {
        if (controller == JoyControl.JoyStick)
        {
            // The target is read once here, so later movement of the slider is not followed.
            targetPos = GameObject.FindWithTag("weaponSlider").transform.position;
        }
        else
        {
            targetPos = GameObject.FindWithTag("weaponSlider2P").transform.position;
        }

        StartCoroutine(waitFly(0.5f));
    }

    // Update is called once per frame
    void Update()
    {
        if (fly)
        {
            // Moves a fixed fraction of the remaining gap each frame: speed 5 at 0.02 s per frame
            // gives 0.2, so it slows as it nears and relies on the 0.1 distance check to finish.
            transform.position = Vector2.Lerp(transform.position, targetPos, speed * Time.deltaTime * 2);

            if (Vector2.Distance(transform.position, targetPos) < 0.1f)
            {
                // Destroy takes effect at the end of the frame, so the energy below is still
                // added.
                Destroy(gameObject);
                if (controller == JoyControl.JoyStick)
                {
                    GameManager.weaponEnergy1P += energy;
                }
                else
                {
                    GameManager.weaponEnergy2P += energy;
                }
            }
        }
    }

    IEnumerator waitFly(float time)
    {
        yield return new WaitForSeconds(time);
        fly = true;
    }
}
