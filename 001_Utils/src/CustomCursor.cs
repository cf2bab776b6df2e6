/*
 * Replaces the system pointer with a canvas-hosted cursor that follows the mouse, times an
 * "expose" effect on a hovered evidence link, and spawns pooled flying VFX when links are
 * combined. One instance registers itself in Start and is reached through static methods.
 * ShowCursor and HideCursor toggle it. SetEvidenceLink restarts two paused, reusable tweens built
 * in Start: a fill tween whose completion fires the exposed callback and a sound, and a sequence
 * that pulses the cursor and then fades and shrinks the progress ring before calling ResetAll.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Utils;
using UnityEngine.UI;
using UnityEngine.Events;
using Utils.Audio;
using Evidence;
using Utils.Moduls;

public class CustomCursor : MonoBehaviour
{
    [SerializeField] private FlyingEvidencesVfx vfxPrefab;
    [SerializeField] private OneShotAudio combineAudio;

    public static CustomCursor Instance { get; private set; }

    /// <summary>
    /// Dereferences Instance, so this throws while no cursor is registered.
    /// </summary>
    public static EvidenceLink CurrentHoveredEvidence => Instance.currentEvidence;

    [Header("Expose")]
    [SerializeField] private float exposeDuration = 10;
    [SerializeField] private float cursorFlashAmplitude = 10;

    [Header("Flash")]
    [SerializeField] private float fadeOutDuration = 0.4f;

    [Header("Position")]
    [SerializeField] private Vector2 cursorOffset = new Vector2(10, 10);

    [Header("References")]
    [SerializeField] private Image cursorImage;
    [SerializeField] private Image progressImage;
    [SerializeField] private Vector3 fadeOutScale;
    [SerializeField] private PlayOneShotModule playOneShotModule;
    [SerializeField] private Vector3 cursorFlashScale;

    private UnityAction<Vector3, EvidenceLink> OnLinkExposed { get; set; }
    public Canvas Canvas { get; private set; }

    private EvidenceLink currentEvidence;
    private Camera camera;

    private Sequence sequence;
    private Tween exposeTween;

    private UnityEngine.Pool.ObjectPool<FlyingEvidencesVfx> juicePool;
    private void Awake()
    {
        Canvas = transform.parent.GetComponent<Canvas>();
        camera = Camera.main;

        // Pooled effects are created under the canvas, activated on Get and deactivated on
        // release. The pool is passed into each Play call.
        juicePool = new UnityEngine.Pool.ObjectPool<FlyingEvidencesVfx>(
            () => Instantiate(vfxPrefab, Canvas.transform),
            x => x.gameObject.SetActive(true),
            x => x.gameObject.SetActive(false));
    }
    private void OnDestroy()
    {
        // A duplicate destroyed in Start does not clear the registered instance.
        if (Instance == this)
            Instance = null;
    }
    private void Start()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        Hide();
        // The fill runs linearly from the current fill amount to 1 over exposeDuration. Auto-kill
        // is off so Restart can reuse the tween.
        exposeTween = progressImage
            .DOFillAmount(1, exposeDuration)
            .SetEase(Ease.Linear)
            .SetAutoKill(false)
            .OnComplete(() =>
            {
                // The callback receives the cursor's anchored position and the link being exposed.
                OnLinkExposed?.Invoke(transform.GetComponent<RectTransform>().anchoredPosition, currentEvidence);
                playOneShotModule.PlayOneShot();
            }).Pause();

        sequence = DOTween.Sequence()
            .Append(cursorImage.transform
                .DOScale(cursorFlashScale, exposeDuration)
                .SetEase(Ease.InOutFlash, cursorFlashAmplitude, -1))
            .Insert(exposeDuration, progressImage
                    .DOFade(0, fadeOutDuration))
            .Insert(exposeDuration, progressImage.transform
                .DOScale(fadeOutScale, fadeOutDuration)
                .OnComplete(ResetAll))
            .SetAutoKill(false)
            .Pause();
    }

    public void DoJuice(EvidenceLink link,Vector3 position, Vector3 destination, Action onComplete)
    {

        int count = link.data.Count;
        // Centres the fan of targets vertically. With 3 items, offset is 75 up, so targets are
        // position plus (50,-75), (-50,5) and (50,85).
        Vector3 offset = 50 * Vector3.up *count / 2f;

        int counter = count;
        int i = 0;

        AudioManager.Instance.Play(combineAudio);
        foreach (var data in link.data)
        {

            var endTarget = position;
            if (count > 1)
            {
                // Each item rises 80 units per index and alternates 50 units right and left.
                endTarget += Vector3.up * 80 * i;
                endTarget += Vector3.right * 50 * (i % 2 == 0 ? 1 : -1);
                endTarget -= offset;
            }
            DoJuice(count, data, endTarget, position, () =>
            {
                // The combined effect is played only after every per-item effect has completed.
                // Only it receives onComplete.
                counter--;
                if (counter == 0)
                {
                    juicePool.Get().Play(link.Color, position, destination, onComplete, juicePool, link.data.Count);
                }
            });
            i++;
        }
    }
    public void DoJuice(int max,SO.EvidenceData data,Vector3 position,Vector3 destination, Action onComplete)
    {
        juicePool.Get().Play(max, data.category.Color, data.Heading, position, destination, onComplete, juicePool);
    }

    private void Update()
    {
        FollowMouse();
    }

    private void Hide()
    {
        ResetAll();
        gameObject.SetActive(false);
        UnityEngine.Cursor.visible = true;
    }

    private void Show()
    {
        ResetAll();
        FollowMouse();
        gameObject.SetActive(true);
        UnityEngine.Cursor.visible = false;
    }

    private void FollowMouse()
    {
        // If the mouse point cannot be mapped onto the canvas plane, the cursor keeps its last
        // position.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(Canvas.transform as RectTransform, Input.mousePosition, camera, out var localPoint))
            return;
        transform.localPosition = localPoint + cursorOffset;
    }

    private void ResetAll()
    {
        // Clearing OnLinkExposed drops every accumulated callback. Pausing the tweens stops a
        // pending exposure from firing.
        OnLinkExposed = null;
        currentEvidence = null;
        ResetCursorImage();
        ResetProgressCircle();
        sequence.Pause();
        exposeTween.Pause();
    }

    private void ResetCursorImage()
    {
        cursorImage.transform.localScale = Vector3.one;
    }

    public static void HideCursor(bool delay = false)
    {
        // The delay applies only while the cursor is active in the hierarchy. Otherwise it hides
        // at once.
        if (delay && Instance.gameObject.activeInHierarchy)
        {
            Instance.InvokeDelayed(Instance.fadeOutDuration, HideCursorDelayed);
            return;
        }
        HideCursorDelayed();
    }
    private static void HideCursorDelayed()
    {
        ResetEvidence();
        Instance.Hide();
    }
    public static void ShowCursor()
    {
        Instance.Show();
    }

    private void StartEvidenceExpose()
    {
        sequence.Restart();
    }

    private void ResetProgressCircle()
    {
        progressImage.fillAmount = 0;
        progressImage.transform.localScale = Vector3.one;
    }

    private void StartFillProgress()
    {
        exposeTween.Restart();
    }

    public static void ResetEvidence()
    {
        Instance.ResetAll();
    }

    public static void SetEvidenceLink(EvidenceLink link, UnityAction<Vector3, EvidenceLink> onExposed)
    {
        Instance.currentEvidence = link;
        Instance.progressImage.color = link.Color;
        if (onExposed is not null)
        {
            // Callbacks are added with +=, so repeated calls without a reset stack handlers and
            // fire them all on completion.
            Instance.OnLinkExposed += onExposed;
        }

        // Both tweens restart from the beginning, so setting a new link restarts the full expose
        // timing.
        Instance.StartEvidenceExpose();
        Instance.StartFillProgress();
    }
}
