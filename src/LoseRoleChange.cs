/*
 * On each enable, picks which role's skeleton data this animation shows, then resets it so it is
 * rebuilt. Role ids are 1-based, so id n uses rolesSkeletondata[n - 1].
 */
using UnityEngine;

public class LoseRoleChange : MonoBehaviour
{
    public SkeletonDataAsset[] rolesSkeletondata;
    public bool isRoleP1 = false;
    public bool isRoleP2 = false;
    public bool isAIplayer = false;

    void OnEnable()
    {
        SkeletonAnimation anim = GetComponent<SkeletonAnimation>();
        // Player 1's role is the default; later checks overwrite it, and the last matching
        // assignment wins.
        anim.skeletonDataAsset = rolesSkeletondata[GameManager.nowRoleIDP1 - 1];

        if (isRoleP2)
        {
            anim.skeletonDataAsset = rolesSkeletondata[GameManager.nowRoleIDP2 - 1];
        }

        // Against the AI, the P1 flag keeps player 1's role and the AI flag uses pvpCurrentRoleID.
        if (GameManager.gamemode == GameMode.AIFLGHT)
        {
            if (isRoleP1)
            {
                anim.skeletonDataAsset = rolesSkeletondata[GameManager.nowRoleIDP1 - 1];
            }
            else if(isAIplayer)
            {
                anim.skeletonDataAsset = rolesSkeletondata[GameManager.pvpCurrentRoleID - 1];
            }
        }

        if (GameManager.gamemode == GameMode.LOCALFLGHT)
		{
            // In local fights any object without the P1 flag shows player 2's role, whether or not
            // isRoleP2 is set.
            if (isRoleP1)
            {
                anim.skeletonDataAsset = rolesSkeletondata[GameManager.nowRoleIDP1 - 1];
            }
            else
            {
                anim.skeletonDataAsset = rolesSkeletondata[GameManager.nowRoleIDP2 - 1];
            }
		}
        
        anim.Reset();
    }
}
