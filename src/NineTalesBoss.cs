/*
 * A boss that reports its state and health every frame and, while it is idle, fires its skills in
 * the fixed order of skillsorderList. Update publishes the state to GameManager.bossState, records
 * the current Spine animation name, pushes hp/maxHp to the bar, then runs Logic. Logic ticks every
 * cooldown and handles death and skill selection in the Move2 path.
 */
using UnityEngine;
using System.Collections.Generic;

public class NineTalesBoss : MonsterFather
{
    private UIControl uicontrol;

    public List<string> skillsorderList = new List<string>();

    public float speedX;
    public float speedy;

    private int skillindex = 0;
    private float targetRotZ;
    private float angel;

    void Start ()
    {
        uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();

		if(skeletonAnimation)
		{
			skeletonAnimation.state.Event += HandleEvent;
		}

        getSkills();

		LoadAttribute(1);
	}

	void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
	}
	
	void Update ()
	{
        GameManager.bossState = state;

		if(skeletonAnimation)
		{
			currentAnimation = skeletonAnimation.state.GetCurrent(0).animation.name;
		}

		if(monsterHp)
		{
			// The cast gives a fraction, for example hp 30 of maxHp 120 gives 0.25. Once the bar
			// has been destroyed at death, the check fails and updates stop.
			monsterHp.SetSliderValue((float)hp / (float)maxHp);
		}

		Logic();
	}

	void Logic()
	{
        foreach (CD k in cds)
        {
            k.update();
        }

		switch (path) 
		{
		case MovePath.Move1:
			break;
		case MovePath.Move2:

            // On death the bar is removed and the boss switches to FALL with weak gravity. FALL
            // does nothing, so physics alone carries it down.
            if (hp <= 0)
            {
                if (monsterHp)
                {
                    Destroy(monsterHp.gameObject);
                }
                state = RoleState.DEAD;
                path = MovePath.FALL;
                rigidbody2D.gravityScale = 0.05f;

                StopAllCoroutines();
            }

            // The index advances only when the skill is actually used, so a skill still on
            // cooldown makes the boss wait instead of skipping ahead. With the list a, b, the
            // order runs a, b, a.
            if (!isAttacking() && state == RoleState.IDLE)
            {
                // The list must be non-empty here.
                string key = skillsorderList[skillindex];
                CD cd = getSkillCD(key);
                if (cd.canUse())
                {
                    skillindex++;

                    if (skillindex >= skillsorderList.Count)
                    {
                        skillindex = 0;
                    }

                    cd.UseSkill();
                }
            }

			break;

        case MovePath.FALL:
            break;
        default :  break;
		}
	}

    bool isAttacking()
    {
        return false;
    }
}
