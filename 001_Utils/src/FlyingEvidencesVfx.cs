/*
 * Pooled UI effect that carries evidence between anchored positions in one of two looks. The count
 * overload shows a tinted link image with a number, restarts the prebuilt pop-and-shrink
 * scaleTween and follows a randomized curve. The text overload shows text on a tinted background
 * and animates around the destination. Every path ends by running the caller's action, hiding the
 * container it used and releasing this object to the given pool.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.UI;

public class FlyingEvidencesVfx : MonoBehaviour
{
    [Header("Text")]
    [SerializeField]
    private GameObject textContainer;

    [SerializeField] 
    private Image background;
    [SerializeField] 
    private RectTransform rectTransform;

    [SerializeField]
    private TextMeshProUGUI textMesh;

    [Header("Image")]
    [SerializeField]
    private GameObject imageContainer;

    [SerializeField]
    private TextMeshProUGUI linkCount;

    [SerializeField]
    private Image linkImage;
    
    [SerializeField]
    private float duration = 0.4f;

    /// <summary>
    /// Built once and kept alive with autokill off so each pooled reuse can Restart it: scale goes
    /// 0 to 1 with OutBack, then back to 0, each step taking half of duration.
    /// </summary>
    private Sequence scaleTween;

    private void OnValidate()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }

    private void Awake()
    {
        scaleTween = DOTween.Sequence ()
                        .Append(rectTransform.DOScale(Vector3.one,duration/2).SetEase(Ease.OutBack).From(Vector3.zero))
                        .Append(rectTransform.DOScale(Vector3.zero,duration/2))
                        .SetAutoKill(false)
                        .Pause();
    }

    public void Play(Color color,Vector3 start,Vector3 destination,Action onComplete,ObjectPool<FlyingEvidencesVfx> pool,int count)
    {
        rectTransform.anchoredPosition = start;
        linkCount.text = count.ToString();
        // Only the caller's RGB is used, and alpha stays whatever the image already had.
        color.a = linkImage.color.a;
        linkImage.color = color;
        imageContainer.SetActive(true);
        textContainer.SetActive(false);
        // Appended after the caller's action, so that action runs first and the container is
        // hidden after it.
        onComplete += () =>
        {
            imageContainer.SetActive(false);
        };
        scaleTween.Restart();
        StartFlying(start, destination, onComplete, pool, true);
    }
    
    public void Play(int max,Color color,string text,Vector3 start,Vector3 destination,Action onComplete,ObjectPool<FlyingEvidencesVfx> pool)
    {
        rectTransform.anchoredPosition = start;
        textMesh.text = text;
        color.a = background.color.a;
        background.color = color;
        textContainer.SetActive(true);
        imageContainer.SetActive(false);
        onComplete += () =>
        {
            textContainer.SetActive(false);
        };
        
        StartFlying(start, destination, onComplete,pool,false,max);
    }

    private void StartFlying(Vector3 start, Vector3 destination, Action onComplete, ObjectPool<FlyingEvidencesVfx> pool, bool useBezier, int max =0)
    {
        // A previous run can leave the scale at zero, so it is reset before either path starts.
        rectTransform.localScale = Vector3.one;
        if (useBezier)
        {
            rectTransform.anchoredPosition = start;
            // Example: start (0,0) with destination (400,100) gives destination (400,300) and mid
            // (200,150), then mid.y becomes anything from -150 to 150.
            destination.y += 200f;
            Vector3 mid = (start + destination) / 2;
            mid.y *= UnityEngine.Random.Range(-1f, 1f);
            float t = 0;
            // The curve parameter runs from 0 to a random end between 1 and 1.5. Vector3.Lerp
            // clamps to [0,1], so an end of 1.5 arrives at two thirds of eased progress and holds
            // there.
            DOTween.To(() => t, x => rectTransform.anchoredPosition = TweenBezier(start, mid, destination, x), UnityEngine.Random.Range(1f, 1.5f), duration).SetEase(Ease.InQuad)
                .OnComplete(() =>
                {
                    onComplete();
                    pool.Release(this);
                });
            return;
        }
        rectTransform.anchoredPosition = destination;
        // With max of 1 it pops in place and shrinks after a 0.2 s hold. Otherwise it grows while
        // moving from destination out to start, waits 0.1 s, then returns with InBack, and
        // completion fires when that last move ends.
        if (max == 1)
        { 
            DOTween.Sequence()
                .Append(rectTransform.DOScale(Vector3.one,duration/2).SetEase(Ease.OutBack).From(Vector3.zero))
                .AppendInterval(0.2f)
                .Append(rectTransform.DOScale(Vector3.zero,duration/2))
                .SetAutoKill(true)
                .OnComplete(() =>
                {
                    onComplete();
                    pool.Release(this);
                });
        }
        else
        {
            DOTween.Sequence()
                .Append(rectTransform.DOScale(1f,duration/2).From(Vector3.zero))
                .Join(rectTransform.DOAnchorPos(start,duration/2).SetEase(Ease.OutBack))
                .AppendInterval(0.1f)
                .Append(rectTransform.DOAnchorPos(destination,duration/2).SetEase(Ease.InBack).OnComplete(() =>
                {
                    onComplete();
                    pool.Release(this);
                }));
        }
    }
    
    /// <summary>
    /// Quadratic Bezier built from nested lerps; at time 0.5 it gives 0.25 start + 0.5 mid + 0.25
    /// destination.
    /// </summary>
    private Vector3 TweenBezier(Vector3 start, Vector3 mid, Vector3 destination, float time) {
        Vector3 a = Vector3.Lerp(start, mid, time);
        Vector3 b = Vector3.Lerp(mid, destination, time);
        return Vector3.Lerp(a, b, time);
    }
}
