/*
 * Keeps a UI object's visibility in step with the character or monster it follows, and destroys
 * its own GameObject once either object is gone. Setup must be called before the first Update,
 * because an unset target destroys the component at once.
 */
using UnityEngine;

namespace TelteLor.Scene
{
public class BillboardGameObjectFollower : MonoBehaviour {


    GameObject follow_target_go=null;
    GameObject follower = null;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        //! 할당된 타겟(몬스터 또는 캐릭터)이 없어졌을 때 자신도 제거
        if (follow_target_go == null)
        {
            // Unity's == null also matches destroyed objects, so a destroyed target ends this
            // component too.
            Destroy(gameObject);
            return;
        }
        else
            if (object.ReferenceEquals(follow_target_go, null))
            {
                Destroy(gameObject);
                return;
            }


        if ((follower == null) || (object.ReferenceEquals(follower, null)))
        {
            Destroy(gameObject);
            return;
        }

        // The follower is only hidden or shown here, never destroyed, and only when its state
        // differs.
        if ((!follow_target_go.activeInHierarchy) && (follower.activeSelf))
        {
            follower.SetActive(false);
        }
        else if ((follow_target_go.activeInHierarchy))
        {
            if (!follower.activeSelf)
                follower.SetActive(true);
        }
             
    }



    //! 타겟(캐릭터나 몬스터)의 활성 상태에 맞춰 UI 부분을 따라가게함
    public void Setup(GameObject go, GameObject f)
    {
        follow_target_go = go; //! character나 monster
        follower = f; //! UI Sprite(Monster hp/name bar display)
    }

}
}
