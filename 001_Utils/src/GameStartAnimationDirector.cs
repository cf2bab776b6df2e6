/*
 * Runs the opening intro once: the logo parts fade and shrink into view over a black screen, then
 * the screen and folder logo fade away, the folder slides to its target and its cover flips open.
 * Start caches each logo part's original scale, enlarges them and launches AnimationDirector.
 * AnimationDirector times every phase with waits and starts the FadeImage, ScaleImage, MoveObject
 * and FlipOpenFolder coroutines, each of which drives one object frame by frame from a curve.
 * FadeOut is a separate public call that brings the black screen back and reports when it is
 * opaque.
 */
using System;
using System.Collections;
using Utils.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameStartAnimationDirector : MonoBehaviour
{
    [Header("EDDi Logo")]
    public Image EddiLogoFolder;
    public Image EddiLogoShield;
    public Image EddiLogoText;
    public float MaxLogoSizeFactor;
    public float LogoFadeInTime;
    public float StayTime;
    public AnimationCurve LogoFadeAnim;
    public AnimationCurve LogoScaleAnim;

    /// <summary>
    /// Scales captured in Start before enlargement, used as ScaleImage targets so each logo part
    /// returns to its authored size.
    /// </summary>
    private Vector3 _logoFolderOrigSize;
    private Vector3 _logoShieldOrigSize;
    private Vector3 _logoTextOrigSize;

    [Header("Black Screen")]
    public Image BlackScreen;
    public float BlackScreenFadeOutTime;
    public AnimationCurve BlackScreenFadeAnim;

    /// <summary>
    /// Pause counted from the moment the logo parts are hidden, before the folder starts moving.
    /// </summary>
    public float WaitTillMoveTime;

    [Header("Move Folder")]
    public RectTransform WholeFolder;
    public Vector3 TargetPosition;
    public float MoveTime;
    public AnimationCurve MoveAnim;

    /// <summary>
    /// Counted from when the move starts, not when it ends, so a value below MoveTime makes the
    /// flip overlap the move.
    /// </summary>
    public float WaitTillOpenTime;
    
    [Header("Open Folder Cover")]
    public RectTransform CoverOutsidePanel;
    public RectTransform CoverInsidePanel;

    public float OpenTime;
    public AnimationCurve OpenFirstPartAnim;
    public AnimationCurve OpenSecondPartAnim;

    [Header("Panel")]
    public GameObject IntroPanel;

    [SerializeField] private OneShotAudio openFolderOneShot;
    
    private void Start()
    {
        BlackScreen.gameObject.SetActive(true);
        CoverOutsidePanel.gameObject.SetActive(true);
        
        // The original scales must be read before the multiplication below; for example an
        // authored scale of 1 with a factor of 3 starts at 3 and ScaleImage shrinks it back to 1.
        _logoFolderOrigSize = EddiLogoFolder.transform.localScale;
        _logoShieldOrigSize = EddiLogoShield.transform.localScale;
        _logoTextOrigSize = EddiLogoText.transform.localScale;
        
        EddiLogoFolder.transform.localScale *= MaxLogoSizeFactor;
        EddiLogoShield.transform.localScale *= MaxLogoSizeFactor;
        EddiLogoText.transform.localScale *= MaxLogoSizeFactor;

        StartCoroutine(AnimationDirector());
    }

    public void FadeOut(Action onDone)
    {
        // The black screen's parent is reactivated because it may have been switched off since the
        // intro; the tween then raises alpha to 1 over half a second and calls onDone on
        // completion, which may be null.
        BlackScreen.transform.parent.gameObject.SetActive(true);
        BlackScreen.DOFade(1f, 0.5f).OnComplete(() =>
        {
            onDone?.Invoke();
        });
    }
    
    private IEnumerator AnimationDirector()
    {
        // All six coroutines run in parallel over LogoFadeInTime, so fade and shrink finish
        // together.
        StartCoroutine(FadeImage(EddiLogoFolder, LogoFadeInTime, LogoFadeAnim));
        StartCoroutine(FadeImage(EddiLogoShield, LogoFadeInTime, LogoFadeAnim));
        StartCoroutine(FadeImage(EddiLogoText, LogoFadeInTime, LogoFadeAnim));
        StartCoroutine(ScaleImage(EddiLogoFolder, LogoFadeInTime, _logoFolderOrigSize, LogoScaleAnim));
        StartCoroutine(ScaleImage(EddiLogoShield, LogoFadeInTime, _logoShieldOrigSize, LogoScaleAnim));
        StartCoroutine(ScaleImage(EddiLogoText, LogoFadeInTime, _logoTextOrigSize, LogoScaleAnim));
        
        yield return new WaitForSeconds(LogoFadeInTime);

        yield return new WaitForSeconds(StayTime);
        
        // The black screen and the folder logo share one duration and curve, so they fade in step.
        StartCoroutine(FadeImage(BlackScreen, BlackScreenFadeOutTime, BlackScreenFadeAnim));
        StartCoroutine(FadeImage(EddiLogoFolder, BlackScreenFadeOutTime, BlackScreenFadeAnim));
        yield return new WaitForSeconds(BlackScreenFadeOutTime);

        EddiLogoFolder.gameObject.SetActive(false);
        EddiLogoShield.gameObject.SetActive(false);
        EddiLogoText.gameObject.SetActive(false);
        
        yield return new WaitForSeconds(WaitTillMoveTime);
        
        StartCoroutine(MoveObject(WholeFolder, MoveTime, TargetPosition, MoveAnim));

        yield return new WaitForSeconds(WaitTillOpenTime);

        StartCoroutine(FlipOpenFolder(CoverOutsidePanel, CoverInsidePanel, OpenTime, OpenFirstPartAnim, OpenSecondPartAnim));
        
        // The intro panel is switched off in the same frame the flip starts, not after it
        // finishes.
        IntroPanel.SetActive(false);

        yield return null;
    }

    private IEnumerator FadeImage(Image targetImage, float fadeTime, AnimationCurve fadeAnimation)
    {
        var startColor = targetImage.color;
        var elapsedTime = 0f;
        var ratio = elapsedTime / fadeTime;

        while (ratio < 1f)
        {
            elapsedTime += Time.deltaTime;
            ratio = elapsedTime / fadeTime;
            // Alpha comes straight from the curve, so the curve, not the image's starting alpha,
            // sets the opacity; with no final assignment the last value is the curve at a ratio at
            // or just past 1.
            targetImage.color = new Color(startColor.r, startColor.g, startColor.b, fadeAnimation.Evaluate(ratio));
            yield return null;
        }
        yield return null;
    }
	
    private IEnumerator ScaleImage(Image targetImage, float scaleTime, Vector3 targetLocalScale, AnimationCurve scaleAnimation) //curves are inverted because of different scale directions
    {   
        var startSize = targetImage.transform.localScale;
        var elapsedTime = 0f;
        var ratio = elapsedTime / scaleTime;

        while (ratio < 1f)
        {
            elapsedTime += Time.deltaTime;
            ratio = elapsedTime / scaleTime;
            // With the 1 minus curve, a curve value of 0.25 at some ratio gives a lerp factor of
            // 0.75, three quarters of the way to the target scale.
            targetImage.transform.localScale = Vector3.Lerp(startSize, targetLocalScale, 1 - scaleAnimation.Evaluate(ratio));
            yield return null;
        }
        // Snaps to the exact target because the last frame's ratio usually overshoots 1.
        targetImage.transform.localScale = targetLocalScale;
        yield return null;
    }

    private IEnumerator MoveObject(RectTransform movingObject, float moveTime, Vector3 targetPosition, AnimationCurve moveAnim)
    {
        var startPosition = movingObject.localPosition;
        var elapsedTime = 0f;
        var ratio = elapsedTime / moveTime;

        while (ratio < 1f)
        {
            elapsedTime += Time.deltaTime;
            ratio = elapsedTime / moveTime;
            movingObject.localPosition = Vector3.Lerp(startPosition, targetPosition, moveAnim.Evaluate(ratio));
            yield return null;
        }
        movingObject.localPosition = targetPosition;
        yield return null;
    }

    /// <summary>
    /// Flips in two halves of openTime each: the outside cover turns from 0 to 90 degrees about Y,
    /// then the inside cover replaces it and turns from 90 to 180, for a total of twice openTime.
    /// </summary>
    private IEnumerator FlipOpenFolder(Transform coverOutside, Transform coverInside, float openTime, AnimationCurve firstHalf, AnimationCurve secondHalf)
    {
        Debug.Log("Flipping started");
        AudioManager.Instance.Play(openFolderOneShot);
        var elapsedTime = 0f;
        var ratio = elapsedTime / openTime;

        while (ratio < 1f)
        {
            elapsedTime += Time.deltaTime;
            ratio = elapsedTime / openTime;
            // World rotation is set directly, overriding any rotation inherited from parents.
            coverOutside.rotation = Quaternion.Euler(0f, 90f * firstHalf.Evaluate(ratio), 0f);
            yield return null;
        }

        // The swap happens at 90 degrees, where the cover is edge-on, so the switch to the inside
        // face is hidden.
        coverInside.gameObject.SetActive(true);
        coverOutside.gameObject.SetActive(false);

        elapsedTime = 0f;
        ratio = elapsedTime / openTime;
        while (ratio < 1f)
        {
            elapsedTime += Time.deltaTime;
            ratio = elapsedTime / openTime;
            coverInside.rotation = Quaternion.Euler(0f, 90f + (90f * secondHalf.Evaluate(ratio)), 0f);
            yield return null;
        }
        yield return null;
    }

}
