/*
 * Animates one mission progress popup through a per-frame state machine. It scales down from 1.2
 * to 1, pauses, then drifts upward while the background fades, and finally hides itself. Set fills
 * the labels and icon from mission data, and BeginDisappear places the popup and starts the
 * sequence. factor is the 0-to-1 progress of the current step and is reset at each step change.
 */
using UnityEngine;

public class MissionProgress : MonoBehaviour
{
    public float upPx = 300;
    public float scaleDuration = 0.3f;
    public float moveDuration = 2f;
    public float stayDuration = 1f;

    static float SrcScale = 1.2f;
    public UILabel introLabel;
    public UILabel progressLabel;
    public UISprite img;
    UISprite back;
    Transform trans;
    MPAnimStep step;
    Vector3 srcPos;
    float factor;

    public bool isVisible { set { gameObject.SetActive(value); } }

    void Awake()
    {
        back = GetComponent<UISprite>();
        trans = transform;
    }

    public void Set(ShowMissionData data)
    {
        // Example: progress 3 toward a condition of 10 shows 3/10.
        progressLabel.text = string.Format("{0}/{1}",data.Progress,data.Condition);
        // The localized description is a format string whose {0} receives the condition.
        introLabel.text = string.Format(LanguageManager.Instance.GetText(data.Des), data.Condition);
        Img iData=CsvTable<Img>.GetRow(data.ImgId);
        img.spriteName = iData.Name;
        img.MakePixelPerfect();
        float scale = iData.BagScale;
        // A BagScale of 0 is treated as no scaling.
        if (scale == 0)
            scale = 1;
        img.transform.localScale = scale * Vector3.one;
    }

    public void BeginDisappear(Vector3 srcLocalPos)
    {
        srcPos = srcLocalPos;
        trans.localPosition = srcLocalPos;
        step = MPAnimStep.ScaleIn;
        trans.localScale = SrcScale * Vector3.one;
        isVisible = true;
    }

    public void UpdateStep()
    {
        switch (step)
        {
            case MPAnimStep.ScaleIn:
                // With scaleDuration 0.3, factor reaches 1 after about 0.3 seconds. Lerp clamps
                // factor, so the scale ends at exactly 1.
                factor += Time.deltaTime / scaleDuration;
                trans.localScale = Vector3.one * Mathf.Lerp(SrcScale, 1, factor);
                if (factor >= 1)
                {
                    factor = 0;
                    step = MPAnimStep.Stay;
                }
                break;
            case MPAnimStep.Stay:
                factor += Time.deltaTime / stayDuration;
                if (factor >= 1)
                {
                    step = MPAnimStep.Disappear;
                    factor = 0;
                }
                break;
            case MPAnimStep.Disappear:
                factor += Time.deltaTime / moveDuration;
                back.alpha = 1-factor;
                // With upPx 300 and moveDuration 2, after one second the popup has risen 150 units
                // and its background alpha is 0.5.
                trans.localPosition = srcPos + Vector3.up * upPx * factor;
                if (factor >= 1)
                {
                    Clear();
                }
                break;
        }
    }

    public void Clear()
    {
        // Only a running animation is reset, so clearing an idle popup leaves its visibility
        // unchanged.
        if (step != MPAnimStep.None)
        {
            isVisible = false;
            step = MPAnimStep.None;
            factor = 0;
			back.alpha = 1;
        }
    }

    void Update()
    {
        UpdateStep();
    }
}
