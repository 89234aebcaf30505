/*
 * Pulses an object's uniform scale around its starting scale for a set time. StartFlash sets the
 * duration, amplitude and speed and enables the component. Update shrinks the scale until the
 * offset reaches -max, then grows it until +max, and repeats. Since m_ScaleType starts at 0, the
 * first phase shrinks. Once the duration has passed, the base scale is restored and the component
 * disables itself. StartFlash does not reset m_CurLen, so a new pulse continues from the last
 * offset.
 */
using UnityEngine;



//扩大和收缩
public class AniFlash : MonoBehaviour
{
    public float m_Speed = 1;
    public float m_MaxLen = 1;


    private float m_CurLen;
    private int m_ScaleType;//0 大, 1小
    private float m_StartTime;//开始的时间
    private float m_FlashTime;//持续时间
    private bool m_InFlash;
    private float m_CurScle;

    private float m_BaseScale = 1;

    void Start()
    {
        m_CurLen = 0;
        m_StartTime = Time.time;
        // Only the x scale is read, and it is applied to all three axes.
        m_BaseScale = transform.localScale.x;
    }

    void Update()
    {
        if (m_InFlash == false)
        {
            return;
        }

        if (m_ScaleType == 0)
        {
            DoDownScale();
        }
        else
        {
            DoUpScale();
        }

        if (Time.time - m_StartTime >= m_FlashTime)
        {
            transform.localScale = new Vector3(m_BaseScale, m_BaseScale, m_BaseScale);
            this.enabled = false;
        }
    }


    public void StartFlash(float pFlashTime, float pMaxLen, float pSpeed)
    {
        m_FlashTime = pFlashTime;
        m_MaxLen = pMaxLen;
        m_Speed = pSpeed;
        m_StartTime = Time.time;

        m_InFlash = true;
        this.enabled = true;
    }



    private void DoUpScale()
    {
        m_CurLen += m_Speed * Time.deltaTime;

        m_CurScle = m_BaseScale + m_CurLen;

        transform.localScale = new Vector3(m_CurScle, m_CurScle, m_CurScle);


        if (m_CurLen >= m_MaxLen)
        {
            m_ScaleType = 0;
        }
    }



    private void DoDownScale()
    {
        m_CurLen -= m_Speed * Time.deltaTime;

        m_CurScle = m_BaseScale + m_CurLen;

        // Clamped at zero so the object never flips to a negative scale.
        if (m_CurScle < 0)
        {
            m_CurScle = 0;
        }


        transform.localScale = new Vector3(m_CurScle, m_CurScle, m_CurScle);


        if (m_CurLen <= -m_MaxLen)
        {
            m_ScaleType = 1;
        }
    }
}
