/*
 * Turns a TextMeshPro text into a set of clues, one for each link with an integer ID, which the
 * player exposes with a shared custom cursor. On its first play-mode LateUpdate it only creates an
 * empty table of pending links. On the next one it parses the links, maps each ID to its evidence
 * entry and adds their count to a LinkCounter found up the hierarchy. Interaction needs Initialize
 * and then OnOpenDone: hovering starts a search, LateUpdate hands the hovered pending link to the
 * cursor, and exposing removes it, updates the counter, dispatches an event, draws boxes over the
 * link and finally adds its data to the notebook.
 */
using System;
using System.Collections.Generic;
using DeskObjects.Textbook;
using DG.Tweening;
using InformationResources.EvidenceCollection;
using Notebook;
using Plugins.ScriptableVariables;
using SO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace DeskObjects.EvidenceText
{
    public class EvidenceText : TextMeshProUGUI, IPageEntry, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        [SerializeField] private EventWriter onEvidenceExposed;
        [SerializeField] private EventWriter onAllEvidencesExposed;

        [SerializeField] private ScalableDeskObject scaler;

        [SerializeField] private EvidenceContainer evidenceContainer;

        private LinkCounter linkCounter;
        private Camera camera;
        private bool isSearching = false;
        private bool isActive = false;
        private int lastIndex;
        private bool isInitialized = false;
        /// <summary>
        /// Pending links keyed by integer ID. An exposed link is removed, so an ID missing from the
        /// table counts as revealed, and an empty table means every link is exposed.
        /// </summary>
        private Dictionary<int, Evidence.EvidenceLink> openLinksInText;
        /// <summary>
        /// The pattern is false while the table is null, so before the first LateUpdate nothing
        /// counts as all exposed.
        /// </summary>
        private bool AllEvidencesExposed => openLinksInText is { Count: 0 };
        /// <summary>
        /// Delay added for each further line box in DrawLinkBounds.
        /// </summary>
        public static readonly float DrawDuration = .2f;
        
        /// <summary>
        /// Stores the scaler used on double-click and caches Camera.main for link hit tests. The
        /// text starts inactive with raycasts off until OnOpenDone.
        /// </summary>
        public virtual void Initialize(ScalableDeskObject scaler)
        {
            FindLinkCounterOnSiblings();
            this.scaler = scaler;
            camera = Camera.main;
            ResetAll();
        }

        private void InitializeEvidencesInText()
        {
            if (isInitialized)
            {
                return;
            }
            
            // The first call only allocates the table and returns without setting isInitialized,
            // so links are parsed on the following LateUpdate.
            if (openLinksInText == null)
            {
                openLinksInText = new Dictionary<int, Evidence.EvidenceLink>();
                return;
            }

            // Reparsing makes textInfo.linkInfo match the current text before the links are read.
            ForceMeshUpdate(forceTextReparsing:true);
            
            foreach (TMP_LinkInfo link in textInfo.linkInfo)
            {
                try
                {
                    // A non-integer ID throws FormatException and is skipped. Add throws on a
                    // repeated ID, which is not caught here, so IDs must be unique.
                    int id = int.Parse(link.GetLinkID());
                    openLinksInText.Add(id, evidenceContainer.GetLinkById(id));
                }
                catch (FormatException)
                {
                }
            }

            // The total counts only the links taken above, not the skipped ones.
            linkCounter.AddToMax(openLinksInText.Count);
            // Set only after parsing, so later calls return at the top and the counter's maximum
            // is raised only once.
            isInitialized = true;
        }
        
        private void FindLinkCounterOnSiblings()
        {
            var linkCounter = GetLinkCounterInParent(transform);
            if (linkCounter != null)
            {
                this.linkCounter = linkCounter;
            }
        }

        /// <summary>
        /// At each ancestor this searches that ancestor's whole subtree, inactive objects included,
        /// so the nearest ancestor with any LinkCounter below it wins; null at the root.
        /// </summary>
        private LinkCounter GetLinkCounterInParent(Transform t)
        {
            var parent = t.parent;
            if (parent == null)
            {
                return null;
            }

            var possibleLinkCounter = parent.GetComponentInChildren<LinkCounter>(true);
            if (possibleLinkCounter != null)
            {
                return possibleLinkCounter;
            }

            return GetLinkCounterInParent(parent);
        }

        public void OnClose()
        {
            ResetAll();
        }

        /// <summary>
        /// Raycasts stay off once every link is exposed, so a solved text gets no pointer events
        /// when reopened.
        /// </summary>
        public void OnOpenDone()
        {
            isActive = true;
            if (!AllEvidencesExposed)
            {
                raycastTarget = true;
            }
        }

        /// <summary>
        /// OnPointerExit runs before isActive is cleared, so an active text resets the cursor; on
        /// an inactive text the call does nothing.
        /// </summary>
        private void ResetAll()
        {
            OnPointerExit(null);
            isActive = false;
            raycastTarget = false;
        }

        /// <summary>
        /// An ID is revealed when it is no longer pending; an ID that was never in the table also
        /// counts as revealed.
        /// </summary>
        private bool IsLinkRevealed(int id)
        {
            return !openLinksInText.ContainsKey(id);
        }

        /// <summary>
        /// Throws FormatException for a non-integer ID; DebugExposeAllEvidences catches it to skip
        /// such links.
        /// </summary>
        private int GetLinkId(int index) => int.Parse(textInfo.linkInfo[index].GetLinkID());

        private Evidence.EvidenceLink GetSelectedLink(int id)
        {
            return openLinksInText[id];
        }


        private void LateUpdate()
        {
            // Edit-mode calls return here, so the table is only built in play mode.
            if (!Application.isPlaying)
            {
                return;
            }

            InitializeEvidencesInText();

            if (!isInitialized)
            {
                return;
            }
            
            if (!isActive)
            {
                return;
            }

            if (AllEvidencesExposed)
            {
                return;
            }

            // When the auto-collect setting is on, this exposes every pending link in the same
            // frame, with no hovering needed.
            DebugExposeAllEvidences();

            if (!isSearching)
            {
                return;
            }

            // Index into textInfo.linkInfo of the link under the mouse, or -1 if there is none.
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(this, Input.mousePosition, camera);

            
            if (linkIndex == -1)
            {
                // The reset runs only when moving from a link to no link, not on every frame off a
                // link.
                if (lastIndex != -1)
                {
                    CustomCursor.ResetEvidence();
                    lastIndex = -1;
                }

                return;
            }

            lastIndex = linkIndex;

            // A link whose ID is not an integer is no clue, as in InitializeEvidencesInText.
            if (!int.TryParse(textInfo.linkInfo[linkIndex].GetLinkID(), out var id))
            {
                return;
            }

            // A new link is not set while the cursor already holds one; ResetEvidence clears it
            // when the mouse leaves the links.
            if (CustomCursor.CurrentHoveredEvidence != null)
            {
                return;
            }
            
            if (!IsLinkRevealed(id))
            {
                // The callback captures linkIndex and reads textInfo.linkInfo only when the cursor
                // invokes it.
                CustomCursor.SetEvidenceLink(GetSelectedLink(id), (pos, link) => OnExposeEvidence(pos, link, textInfo.linkInfo[linkIndex]));
            }
        }

        private void DebugExposeAllEvidences()
        {
            if (!GameSettings.Instance.IsAutoCollectEvidencesActive)
            {
                return;
            }

            for (int i = 0; i < textInfo.linkInfo.Length; i++)
            {
                var linkInfo = textInfo.linkInfo[i];
                
                try
                {
                    var id = GetLinkId(i);
                    // A link the player has already exposed is skipped.
                    if (IsLinkRevealed(id))
                    {
                        continue;
                    }
                
                    var indexOfFirstCharacter = linkInfo.linkTextfirstCharacterIndex;
                    var characterInfo = textInfo.characterInfo[indexOfFirstCharacter];
                    // Start point for the cursor animation: this object's local position plus the
                    // bottom-left corner of the link's first character.
                    var localCoordinates = transform.localPosition + characterInfo.bottomLeft;
                    
                    OnExposeEvidence(localCoordinates, openLinksInText[id], linkInfo);
                }
                catch (FormatException)
                {
                }
            }
            
        }

        private void OnExposeEvidence(Vector3 position, Evidence.EvidenceLink link, TMP_LinkInfo linkInfo)
        {
            // Removing first lets the check below see this link as revealed. With one link left
            // the table becomes empty, so the all-exposed event fires instead of the single one;
            // exactly one of the two fires per exposure.
            openLinksInText.Remove(link.linkId);
            
            linkCounter.IncreaseExposed(1);
            linkCounter.UpdateText();

            if (AllEvidencesExposed)
            {
                onAllEvidencesExposed.Dispatch();
                raycastTarget = false;
                ResetCursor();
            }
            else
            {
                onEvidenceExposed.Dispatch();
            }

            // Notebook data is added only after the boxes finish and the cursor animation then
            // completes.
            DrawLinkBounds(linkInfo, link.Color, () =>
            {
                CustomCursor.Instance.DoJuice(link, position, Notebook.Notebook.Instance.RectTransform.localPosition, () =>
                {
                    foreach (var data in link.data)
                    {
                        Notebook.Notebook.Instance.AddExposedEvidence(data);
                    }
                });
            });
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (AllEvidencesExposed)
            {
                return;
            }

            if (!isActive)
            {
                return;
            }

            isSearching = true;

            CustomCursor.ShowCursor();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!isActive)
            {
                return;
            }
            
            ResetCursor();
        }

        private void ResetCursor()
        {
            isSearching = false;

            CustomCursor.ResetEvidence();
            CustomCursor.HideCursor(AllEvidencesExposed);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only a count of exactly 2 matches, so a third click of the same burst does not scale
            // again.
            if (eventData.clickCount == 2)
            {
                CustomCursor.ResetEvidence();
                CustomCursor.HideCursor();
                ResetAll();
                scaler.Scale();
            }
        }

        /// <summary>
        /// Draws one rectangle for each visual line the link spans, inserts all of them at time 0
        /// of one sequence with growing delays, and calls onComplete when the sequence completes.
        /// </summary>
        public void DrawLinkBounds(TMP_LinkInfo linkInfo, Color evidenceColor, Action onComplete = null)
        {
            bool isDrawing = false;
            Vector3 bottomLeft = Vector3.zero;
            Vector3 topLeft = Vector3.zero;

            // Vertical extent of the current line's box, taken over all its characters and reset
            // after each line break.
            float topmost = float.NegativeInfinity;
            float bottommost = float.PositiveInfinity;

            var drawDuration = 0f;

            Sequence sequence = DOTween.Sequence();

            for (int i = 0; i < linkInfo.linkTextLength; i++)
            {
                int characterIndex = linkInfo.linkTextfirstCharacterIndex + i; // Index of the character in the TMP info

                // Get the index of the line the character is on
                TMP_CharacterInfo charInfo = textInfo.characterInfo[characterIndex];
                int currentLine = charInfo.lineNumber;

                var isVisible = characterIndex <= maxVisibleCharacters && // Checks for last character of text
                               charInfo.lineNumber <= maxVisibleLines && // Checks for last vissible line
                               (overflowMode != TextOverflowModes.Page || charInfo.pageNumber + 1 == pageToDisplay); // Checks for last page with visible characters


                // Record the first vertices of a new link
                topmost = Mathf.Max(topmost, charInfo.ascender);
                bottommost = Mathf.Min(bottommost, charInfo.descender);

                // A box starts at the first visible character of each line segment.
                if (!isDrawing && isVisible)
                {
                    isDrawing = true;
                    bottomLeft = new Vector3(charInfo.bottomLeft.x, charInfo.descender, 0);
                    topLeft = new Vector3(charInfo.bottomLeft.x, charInfo.ascender);

                    // A one-character link is drawn here at once; clearing isDrawing keeps the
                    // last-character branch from drawing a second box.
                    if (linkInfo.linkTextLength == 1)
                    {
                        isDrawing = false;

                        topLeft = transform.TransformPoint(new Vector3(topLeft.x, topmost, 0));
                        bottomLeft = transform.TransformPoint(new Vector3(bottomLeft.x, bottommost, 0));
                        var bottomRight = transform.TransformPoint(new Vector3(charInfo.topRight.x, bottommost, 0));
                        
                        sequence.Insert(0, DrawRectangle(topLeft, bottomRight, evidenceColor, drawDuration));
                    }
                }

                // The final box uses the current drawDuration without adding to it.
                if (isDrawing && i == linkInfo.linkTextLength - 1) // This is the last character and link is visible
                {
                    isDrawing = false;

                    topLeft = transform.TransformPoint(new Vector3(topLeft.x, topmost, 0));
                    bottomLeft = transform.TransformPoint(new Vector3(bottomLeft.x, bottommost, 0));
                    var bottomRight = transform.TransformPoint(new Vector3(charInfo.topRight.x, bottommost, 0));
                    
                    sequence.Insert(0, DrawRectangle(topLeft, bottomRight, evidenceColor, drawDuration));
                }
                else if (isDrawing && currentLine != textInfo.characterInfo[characterIndex + 1].lineNumber) // If this is not the last character, and there is a line break, draw a box
                {
                    // At a line break this box is closed, the delay grows and the extents reset.
                    // Example: a link on three lines gets delays 0.2, 0.4 and again 0.4 for the
                    // last line; a one-line link gets 0.
                    isDrawing = false;
                    
                    topLeft = transform.TransformPoint(new Vector3(topLeft.x, topmost, 0));
                    bottomLeft = transform.TransformPoint(new Vector3(bottomLeft.x, bottommost, 0));
                    var bottomRight = transform.TransformPoint(new Vector3(charInfo.topRight.x, bottommost, 0));

                    drawDuration += DrawDuration;
                    
                    sequence.Insert(0, DrawRectangle(topLeft, bottomRight, evidenceColor, drawDuration));

                    topmost = float.NegativeInfinity;
                    bottommost = float.PositiveInfinity;
                }
            }

            sequence.OnComplete(() => { onComplete?.Invoke(); });
        }

        private Tween DrawRectangle(Vector3 topLeft, Vector3 bottomRight, Color linkColor, float delay = 0)
        {
            // The background is parented to this text with worldPositionStays true. Absolute
            // differences give the size whatever order the corners come in, and the returned tween
            // starts after the delay.
            var background = Instantiate(evidenceContainer.BackgroundPrefab, transform, true);

            return background.Initialize(topLeft,
                new Vector2(Mathf.Abs(topLeft.x - bottomRight.x), Mathf.Abs(topLeft.y - bottomRight.y)), linkColor,
                delay);
        }
    }
}
