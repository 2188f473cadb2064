/*
 * Shows a level title as two bars that slide in from opposite sides, pause in the centre and slide
 * out the other way, while their text fades in and out. The lower bar's slide ends by destroying
 * this object. The object is also destroyed at once when the title is skipped after a restart
 * without showOnRestart, or while this component is disabled.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class TitleDisplay : SingletonMonoBehaviour<TitleDisplay>
{
    public DG.Tweening.Ease showEase;
    public DG.Tweening.Ease hideEase;
    public float startValueX = 20f;
    public float startDelay = 0.5f;
    public float startAndEndTime = 1.0f;
    public float showTime = 0.5f;
    public float textTimeCut = 0.5f;
    public Transform upperObject;
    public Transform lowerObject;
    public bool showOnRestart;

    private TextMesh[] textMeshes;

    public void Display(string text)
    {

        if ((PersistentSingletonMonoBehaviour<GameSettings>.Instance.restarted && !showOnRestart) || !enabled)
        {
            OnComplete();
            return;
        }

        textMeshes = GetComponentsInChildren<TextMesh>();
        foreach(var myTextMesh in textMeshes)
            myTextMesh.text = text;

        Tween(upperObject, startValueX);
        // Only the lower bar carries the completion callback. Both sequences have the same timing,
        // so the upper bar has finished as well.
        Tween(lowerObject, -startValueX, OnComplete);
    }

    private void OnComplete()
    {
        Destroy(gameObject);
    }

    private void Tween(Transform tweenTransform, float valueX, TweenCallback onComplete = null)
    {
        var textMesh = tweenTransform.GetComponentInChildren<TextMesh>();
        // Alpha starts at zero so the text stays hidden during the start delay.
        textMesh.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        var fadeSequence = DOTween.Sequence();
        // With the defaults, a bar waits 0.5 s, reaches x 0 at 1.5 s, holds until 2 s and is gone
        // by 3 s. Its text fades in from 1 s to 1.5 s and out from 2 s to 2.5 s, so the text
        // vanishes before the bar leaves.
        fadeSequence.Append(textMesh.renderer.material.DOFade(1.0f, startAndEndTime - textTimeCut).SetDelay(startDelay + textTimeCut));
        fadeSequence.Append(textMesh.renderer.material.DOFade(0.0f, startAndEndTime - textTimeCut).SetDelay(showTime));
        fadeSequence.Play();

        tweenTransform.SetPosition(x: valueX);

        var sequence = DOTween.Sequence();
        sequence.Append(tweenTransform.DOMoveX(0f, startAndEndTime).SetEase(showEase).SetDelay(startDelay));
        sequence.Append(tweenTransform.DOMoveX(-valueX, startAndEndTime).SetEase(hideEase).SetDelay(showTime));
        if (onComplete != null)
        {
            sequence.OnComplete(onComplete);
        }
        sequence.Play();
    }
}
