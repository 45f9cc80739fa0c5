/*
 * A collectable whose juice is tinted with the selected fruit's effect color, updated by
 * ChangeFruit while enabled. On player contact it rewards, plays effects, logs an event and hides
 * its parent.
 */
using UnityEngine;

public class Bottle : MonoBehaviour
{
    public Renderer juice;

    private void OnEnable()
    {
        MsgCenter.AddListener("ChangeFruit", ChangeColor);
        juice.material.color = Data.FruitList[PrefsManager.Instance.fruit].effectColor;
    }

    private void OnDisable()
    {
        MsgCenter.RemoveListener("ChangeFruit", ChangeColor);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.IsTagOf("Player")){
            AudioManager.Instance.PlaySound("refresh");

            GameManager.Instance.GetReward(transform.position);
            UIManager.Instance.uiMain.PlayEffectJuice();
            
            Flurry.LogEvent("Others", "collectables", "get");
            transform.parent.gameObject.Active(false);
        }
    }

    private void ChangeColor(object obj)
    {
        // The message payload must be an int index into Data.FruitList.
        juice.material.color = Data.FruitList[(int)obj].effectColor;
    }

}
