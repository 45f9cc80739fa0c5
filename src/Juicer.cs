/*
 * A player-triggered juicer. On entry in the Move state it hides effectA and spawns a burst effect
 * chosen by the stored fruit id. It then plays the Down animation and a squash sound, and sends
 * ChangeStep with levelCount, one past the highest step index GameManager uses.
 */
using UnityEngine;

public class Juicer : BaseMonoBehaviour {

    public GameObject effectA;

    Animator mAnim;

    void Start()
    {
        mAnim = mTrans.parent.GetComponent<Animator>();
    }

	void OnTriggerEnter(Collider other)
    {
        if(GameManager.Instance.player.state != PlayerState.Move)
        {
            return;
        }

        if (other.IsTagOf("Player"))
        {
            effectA.Active(false);
            // Fruit ids without a case keep this default effect.
            string effectStr = "effct_posui_bai";
            switch (PrefsManager.Instance.fruit)
            {
                case 3:
                    effectStr = "effct_posui_hong";
                    break;
                case 4:
                    effectStr = "effct_posui_hong";
                    break;
                case 5:
                    effectStr = "effct_posui_hong";
                    break;
                case 11:
                    effectStr = "effct_posui_hong";
                    break;
                case 13:
                    effectStr = "effct_posui_hong";
                    break;
                case 15:
                    effectStr = "effct_posui_hong";
                    break;
                case 19:
                    effectStr = "effct_posui_hong";
                    break;
                case 1:
                    effectStr = "effct_posui_L";
                    break;
                case 10:
                    effectStr = "effct_posui_L";
                    break;
                case 12:
                    effectStr = "effct_posui_L";
                    break;
                case 18:
                    effectStr = "effct_posui_L";
                    break;
                case 0:
                    effectStr = "effct_posui_lv";
                    break;
                case 6:
                    effectStr = "effct_posui_lv";
                    break;
                case 16:
                    effectStr = "effct_posui_lv";
                    break;
                case 20:
                    effectStr = "effct_posui_lv";
                    break;
                case 7:
                    effectStr = "effct_posui_zi";
                    break;
                case 8:
                    effectStr = "effct_posui_lan";
                    break;
            }
            // The effect is added as a child of this object and turned -90 degrees about x.
            mGO.AddChild(ResCenter.LoadPrefab("Game/Effect/" + effectStr)).transform.SetLocalEulerAngles(new Vector3(-90f, 0, 0));
            mAnim.Play("Down");
            AudioManager.Instance.PlaySound("squash");
            MsgCenter.SendMsg("ChangeStep", PrefsManager.Instance.curLevelSet.levelCount);
        }
    }
}
