/*
 * Spins a car model around its vertical axis every frame, and lets a touch drag that starts on an
 * object in the "Car" layer take over the rotation. EasyTouch drag events, subscribed in OnEnable,
 * switch the mode to Manual on drag start, turn the car by the horizontal finger delta during the
 * drag, and return it to Auto when the drag ends.
 */
using UnityEngine;

/// <summary>
/// 车辆展示：旋转展示；手势操控
/// </summary>
public class CarShow : MonoBehaviour
{
    public enum ModelState //模型旋转的两种状态
    {
        Manual,
        Auto
    }

    public Transform car; //模型

    private ModelState type;

    private Ray ray;
    private RaycastHit hit;

    private TouchPhase phase;
    private int carLayer;
    private float touchDeltaX;
    
    private float maxX;
    public float eulerSpeed = 180; //模型跟随人手滑动展示的旋转速度
    private bool isSwipeEnable = true;
    private static float factor = 0.8f;
    private float speed;
    // Use this for initialization
    void Start()
    {
        type = ModelState.Auto;
		carLayer = LayerMask.NameToLayer("Car");
    }

    // Update is called once per frame
    void Update()
    {
        if (car != null)
        {
            switch (type)
            {
                case ModelState.Auto: //自动
                    {
                        // Auto mode turns eulerSpeed degrees per second, e.g. 180 × 0.02 s = 3.6
                        // degrees in one frame.
                        car.Rotate(Time.deltaTime * eulerSpeed * Vector3.up);
                    }
                    break;
                case ModelState.Manual:
                    break;
            }
        }
    }
// 当拖拽开始的时候，会触发
    void EasyTouch_On_DragStart(Gesture gesture)
    {
        //isSwipeEnable在Drag时重新赋值
        //判断手势是否点击在Car上
        isSwipeEnable = false;

        if (gesture.pickObject != null)
        {
            // A drag that starts on nothing, or on another layer, leaves isSwipeEnable false, so
            // the car keeps auto-rotating and On_Drag ignores that drag.
            isSwipeEnable = gesture.pickObject.layer == carLayer;	
        }

        if (isSwipeEnable)
        {
            type = ModelState.Manual; //设为手动模式
        }

    }


    void EasyTouch_On_DragEnd(Gesture gesture)
    {
        if (type == ModelState.Manual)
            type = ModelState.Auto;//手势环境下，当拖拽结束后调用
        isSwipeEnable = false;
    }

    //在场景中任何物体上的拖拽操作都会触发这个事件，即使设置了overGui属性，那么只有在GUI上操作才触发
    void EasyTouch_On_Drag(Gesture gesture)
    {
        //手滑动则向左向右车身旋转
        
        if (isSwipeEnable)
        {
            touchDeltaX = gesture.deltaPosition.x;
			
            // Time.deltaTime cancels out, so the turn is -deltaX × factor degrees: a 10-pixel
            // swipe to the right turns the car -8 degrees about Y.
            speed = touchDeltaX / Time.deltaTime * factor;
            if (car != null)
            {
                car.Rotate(0, -speed * Time.deltaTime, 0);
            }
        }

    }

    void OnEnable()
    {
        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_Drag += EasyTouch_On_Drag;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }
    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;
    }
}
