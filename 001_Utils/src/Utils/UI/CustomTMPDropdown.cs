/*
 * Dropdown built on Selectable that shows string options as a pool of toggles inside a scroll view
 * and reports the chosen index through a callback. AddOptions fills the pool, reusing toggles and
 * hiding extras. Each toggle's listener sends a click to SetSelected and then to the callback.
 * Pressing the control opens or closes the list with reusable scale tweens. The header shows the
 * chosen option, or the placeholder captured in Awake.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Utils.UI
{
    public class CustomTMPDropdown : Selectable
    {
        /// <summary>
        /// Value type: the copies in the list hold the same toggle and text references, so changes
        /// through a copy reach the shown objects.
        /// </summary>
        private struct Item
        {
            public Toggle toggle;
            public TextMeshProUGUI textMesh;
            
            public void SetActive(bool isActive) => toggle.gameObject.SetActive(isActive);
        }
        
        [SerializeField] private ScrollRect content;
        [SerializeField] private Toggle itemPrefab;
        [SerializeField] private TextMeshProUGUI textMesh;
        [SerializeField] private Image arrow;

        private bool IsOpen => content.gameObject.activeSelf;

        private readonly List<Item> items = new();

        private int currentSelectedIndex = -1;

        private Action<int> onOptionSelected;

        private string emptyText;

        private Tween scaleUpTween;
        private Tween scaleDownTween;
        private Tween scalePunchTween;
        
        protected override void Awake()
        {
            base.Awake();
            itemPrefab.isOn = false;
            itemPrefab.gameObject.SetActive(false);
            content.gameObject.SetActive(false);
            
            CreateTweens();

            // The header text at Awake becomes the placeholder that AddOptions restores.
            emptyText = textMesh.text;
        }

        public void HighlightIfEmpty()
        {
            if (currentSelectedIndex == -1)
                scalePunchTween.Restart();
        }

        public void SetSelected(int index)
        {
            if (index == -1) return;

            if (currentSelectedIndex == index) return;
            
            if (currentSelectedIndex > -1) Deselect(currentSelectedIndex);

            var item = items[index];
            // Set before the toggle is turned on. isOn = true fires onValueChanged, whose listener
            // calls SetSelected again and returns at the same-index check before invoking the
            // callback, so a selection made from code is reported too.
            currentSelectedIndex = index;
            if (item.textMesh)
                SetText(item.textMesh.text);
            item.toggle.isOn = true;
            // Locking the chosen toggle stops a click from turning it off; Deselect unlocks it.
            item.toggle.interactable = false;
            Close();
        }

        private void Deselect(int index)
        {
            var item = items[index];
            if (item.toggle.isOn)
            {
                item.toggle.isOn = false;
                item.toggle.interactable = true;
            }
        }

        public void Close()
        {
            scaleUpTween.Pause();
            scaleDownTween.Restart();
        }

        public void Open()
        {
            // Activated before RotateArrow, which reads IsOpen, so the arrow turns to 0 degrees;
            // it returns to 90 only when the close tween finishes and hides the content.
            content.gameObject.SetActive(true);
            RotateArrow();
            scaleDownTween.Pause();
            scaleUpTween.Restart();
        }

        private void CreateTweens()
        {
            // Grows the list vertically from zero height over 0.1 s; paused with auto-kill off so
            // Open and Close can restart the same tweens.
            scaleUpTween = content.transform.DOScale(Vector3.one, 0.1f)
                .From(new Vector3(1, 0, 1))
                .SetAutoKill(false)
                .Pause();

            scaleDownTween = content.transform.DOScale(new Vector3(1, 0, 1), 0.1f)
                .From(Vector3.one)
                .SetAutoKill(false)
                .Pause()
                .OnComplete(() =>
                {
                    content.gameObject.SetActive(false);
                    RotateArrow();
                });

            // Punch of 0.1 on each axis over 0.2 s, which HighlightIfEmpty plays when no option is
            // chosen.
            scalePunchTween = transform.DOPunchScale(Vector3.one * 0.1f, 0.2f, 0, 0f)
                .SetAutoKill(false)
                .Pause();
        }

        private void RotateArrow()
        {
            Vector3 currentRotation = Vector3.zero;
            currentRotation.z = IsOpen ? 0 : 90;
            arrow.transform.rotation = Quaternion.Euler(currentRotation);
        }

        public void AddOptions(List<string> options, Action<int> onOptionSelected)
        {
            foreach (var item in items)
                item.SetActive(false);

            currentSelectedIndex = -1;
            SetText(emptyText);
            this.onOptionSelected = onOptionSelected;
            
            for (int i = 0; i < options.Count; i++)
            {
                Item item;
                if (items.Count > i)
                {
                    item = items[i];
                }
                else
                {
                    // The prefab was deactivated in Awake, so clones start inactive;
                    // GetComponentInChildren(true) is needed to find their text, and
                    // SetActive(true) below shows them.
                    var newItem = Instantiate(itemPrefab, content.content);
                    item = new Item
                    {
                        toggle = newItem,
                        textMesh = newItem.GetComponentInChildren<TextMeshProUGUI>(true)
                    };
                    items.Add(item);
                    // Copy of the loop variable, so each listener keeps its own index, e.g. 2 for
                    // the third option.
                    var index = i;
                    // The listener calls the callback of the latest AddOptions call, so reused items
                    // follow it too.
                    newItem.onValueChanged.AddListener(b =>
                    {
                        if (b)
                        {
                            SetSelected(index);
                            this.onOptionSelected?.Invoke(index);
                        }
                    });
                }

                // Turning isOn off fires the listener with false, which it ignores, so resetting
                // items reports no selection.
                item.toggle.isOn = false;
                item.toggle.interactable = true;
                item.textMesh.text = options[i];
                item.SetActive(true);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            if (!IsOpen)
                Open();
            else
                Close();
        }

        public void SetText(string text)
        {
            textMesh.text = text;
        }
    }
}
