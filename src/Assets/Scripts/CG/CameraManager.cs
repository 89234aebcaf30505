/*
 * Holds two camera helpers. CgCameraLookAt aims its object at Target every late frame while lookAt
 * is set, and clears Target otherwise. ScreenShake jitters a camera's viewport rect while its
 * static flag is on and shake time remains.
 */
using System;
using UnityEngine;

public class CgCameraLookAt : MonoBehaviour
{
    public bool lookAt;
    public Transform Target;

    void LateUpdate()
    {
        if (lookAt)
        {
            if (Target)
            {
                transform.LookAt(Target);
            }
        }
        else
        {
            Target = null;
        }
    }
}

public class ScreenShake : MonoBehaviour
{
    private float fps = 20;
    private float frameTime;
    private float shakeDelta = 0.005f;
    public static bool isshakeCamera = false;
    public Camera cam;
    public float shakeTime = 0;
    void Start()
    {
        fps = 20;
        frameTime = 0.03f;
        shakeDelta = 0.005f;
    }

    void Update()
    {
        // With shakeDelta 0.005, each jitter offsets the rect x and y by up to ±0.005, and a new
        // offset is picked once the accumulated time passes 1/20 = 0.05 s. When time runs out, the
        // full rect is restored, the flag is cleared and shakeTime becomes 1.
        if (isshakeCamera && shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            if (shakeTime <= 0)
            {
                cam.rect = new Rect(0.0f, 0.0f, 1f, 1f);
                isshakeCamera = false;
                shakeTime = 1f;           
                fps = 20;
                frameTime = 0.03f;
                shakeDelta = 0.005f; 
            }
            else
            {
                frameTime += Time.deltaTime;
                if (frameTime > 1.0 / fps)
                {
                    frameTime = 0;
                    cam.rect = new Rect(shakeDelta * (-1.0f + 2.0f * UnityEngine.Random.value), shakeDelta * (-1.0f + 2.0f * UnityEngine.Random.value), 1f, 1f);
                }
            }
        }
    }

}
