/*
 * Runs a collapsible date header for a group of mail entries that are registered through AddMail.
 * The public Toggle flips the open state only when no animation is running. The private Toggle
 * then rotates the arrow a quarter turn, swaps the open and closed bars, and shows or hides the
 * entries one after another across animationTime. A timer coroutine clears the busy flag after the
 * same duration.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;

public class MailListSeparator : MonoBehaviour
{
    [Header("Variables")]
    [SerializeField] private StringReader dateVar;

    [Header("References")]
    [SerializeField] private GameObject arrow;
    [SerializeField] private GameObject openBar;
    [SerializeField] private GameObject closedBar;
    [SerializeField] private TextMeshProUGUI date;

    [Header("Settings")]
    [SerializeField] private float animationTime;
    public AnimationCurve Animation;

    /// <summary>
    /// Starts open, so the first Toggle collapses the list.
    /// </summary>
    private bool isOpen = true;
    private bool isAnimating;

    private readonly List<GameObject> mailEntries = new List<GameObject>();

    #region Unity Methods
    
    private void Awake()
    {
        date.text = dateVar.Value;
    }
    
    #endregion


    #region Animation

    [UsedImplicitly]
    public void Toggle()
    {
        if (!isAnimating)
        {
            Toggle(!isOpen);
        }
    }

    public void AddMail(GameObject newMail)
    {
        mailEntries.Add(newMail);
    }
    
    private void Toggle(bool open)
    {
        // StartCoroutine runs the timer up to its first wait immediately, so setting isAnimating
        // afterwards is not undone; the flag clears after animationTime.
        StartCoroutine(AnimationTimer());
        isAnimating = true;
        StartCoroutine(AnimateOpenSeparator((open)));
        openBar.SetActive(open);
        closedBar.SetActive(!open);
        StartCoroutine(HideMailListAnimation(open));
        isOpen = open;
    }

    private void DisplayMails(bool display)
    {
        foreach (var mail in mailEntries)
        {
            mail.SetActive(display);
        }
    }

    private IEnumerator AnimateOpenSeparator(bool newStatus)
    {
        var elapsedTime = 0f;
        var ratio = elapsedTime / animationTime;
        var arrowTransform = arrow.transform;
        var startRotation = arrowTransform.rotation;
        // The turn is relative to the current rotation, minus 90 degrees on open and plus 90 on
        // close, so alternating toggles return the arrow to its start.
        var targetRotation =
            startRotation * (newStatus ? Quaternion.Euler(0f, 0f, -90f) : Quaternion.Euler(0f, 0f, 90f));

        while (ratio < 1f)
        {
            elapsedTime += Time.deltaTime;
            ratio = elapsedTime / animationTime;
            arrowTransform.rotation = Quaternion.Lerp(startRotation, targetRotation, Animation.Evaluate(ratio));
            yield return null;
        }

        arrowTransform.rotation = targetRotation;
        yield return null;
    }

    private IEnumerator HideMailListAnimation(bool open)
    {
        var mailCount = mailEntries.Count;
        // Spreads the entries over the animation: with 1 second and 4 mails each step is 0.25
        // seconds. With no mails the loop never runs, so the division result is unused.
        var mailSteps = animationTime / mailCount;

        foreach (var mail in mailEntries)
        {
            mail.SetActive(open);
            yield return new WaitForSeconds(mailSteps);
        }

        // Applies the final state to every entry once more after the stagger.
        DisplayMails(open);
        yield return null;
    }
    
    private IEnumerator AnimationTimer()
    {
        yield return new WaitForSeconds(animationTime);
        isAnimating = false;
    }

    #endregion
}
