using UnityEngine;

public class AnimatorInController : MonoBehaviour
{
    private Animator AnimatorObj;
    public int AnimatorNum;
    private int pos = 0;
    public float playTime = 5;
    public float speed = 1;

    float time = 5;

    void Start () {
        AnimatorObj = GetComponent<Animator> ();
    }

    void Update () {
        time += Time.deltaTime;
        if (time >= playTime)
        {
            time = 0;
            pos++;
            if (pos > AnimatorNum)
                pos = 1;
            Debug.Log("Play Animation " + pos);
            AnimatorObj.speed = speed;
            AnimatorObj.SetInteger("New Int", pos);
        }
    }
}
