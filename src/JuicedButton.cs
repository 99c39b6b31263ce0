/*
 * Gives a button click feedback: OnClick plays one of four MasterFlow select clips, picked by the
 * special and alt flags unless muted, then restarts a short scale dip. Start must run first so the
 * dip scales from the starting x scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JuicedButton : MonoBehaviour
{
    public bool mute;
    public bool noShrinking;
    public bool special;
    public bool alt;
    private float originalScale;

    // Start is called before the first frame update
    public void Start()
    {
        originalScale = transform.localScale.x;
    }

    public void OnClick()
    {
        if (!mute)
        {
            MasterFlow.PlayAudioClip(special ? (alt ? MasterFlow.instance.selectC : MasterFlow.instance.selectD) : (alt ? MasterFlow.instance.selectA : MasterFlow.instance.selectB));
        }
        // Cancels any running dip so that two coroutines never write the scale at once. The new
        // dip starts from the stored scale anyway.
        StopAllCoroutines();
        if (!noShrinking) StartCoroutine(Shink());
    }

    private IEnumerator Shink()
    {
        float time = 0.25f;
        float timer = 0f;
        // The frame count is fixed from the current frame time. For example, 0.25 / 0.0167 gives
        // 15 frames at 60 fps.
        int iterations = Mathf.CeilToInt(time / Time.deltaTime);
        for (int i = 0; i < iterations; i++)
        {
            transform.localScale = Anim(timer, time) * originalScale * Vector3.one;
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = originalScale * Vector3.one;
    }

    private float Anim(float t, float total)
    {
        float progress = t / total;
        float wave = Mathf.Cos(Mathf.PI * progress) * 0.25f;
        // The factor is 1.0 at the start, drops to 0.75 at the midpoint and returns to 1.0 at the
        // end.
        return 0.75f + Mathf.Abs(wave);
    }
}
