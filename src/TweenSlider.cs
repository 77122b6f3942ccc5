/*
 * Drives a UISlider's value as an NGUI tween, blending linearly from from to to by the tween
 * factor. Begin starts from the slider's current value and heads toward a target.
 */
using UnityEngine;

/// <summary>
/// Tween the slider's value.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Slider")]
public class TweenSlider : UITweener
{

    [Range(0.0f, 1.0f)]
    public float from;

    private UISlider _slider;
    public UISlider slider { get { return _slider; } private set { _slider = value; } }


    [Range(0.0f, 1.0f)]
    public float to = 1.0f;

    public float value { get { return _slider.value; } set { _slider.value = value; } }


    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Falls back to a lookup when the reference cached in Awake is null.
        if (slider == null) slider = GetComponent<UISlider>();
        // For example, from 0.2, to 0.8 and factor 0.5 give 0.5.
        slider.value = (from * (1 - factor) + to * factor);

    }

    static public TweenSlider Begin(GameObject go, float duration, float value)
    {
        TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
        comp.from = comp.value;
        comp.to = value;
        // A zero or negative duration jumps straight to the end value and stops the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    private void Awake()
    {
        slider = GetComponent<UISlider>();
    }

}
