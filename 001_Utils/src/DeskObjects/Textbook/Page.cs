/*
 * Represents one textbook page, indexed by its sibling position. Initialize shows only the first
 * page, sets up its counter and gathers child entries, which then receive the open and close
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace DeskObjects.Textbook {
    public class Page : MonoBehaviour {
        public int Index {
            get {
                // Cached on first read, so later sibling reordering won't change it.
                if (index == -1) index = transform.GetSiblingIndex();
                return index;
            }
        }

        readonly List<IPageEntry> entries = new();
        int index = -1;


        public void Initialize(ScalableDeskObject scaler, int pageCount) {
            SetActive(Index == 0);

            var pageCounter = GetComponentInChildren<TextbookPageCounter>(true);
            if (pageCounter != null) {
                // Otherwise it gets a 1-based position: index 2 of 5 passes 3 and 5.
                if (pageCount == 1) pageCounter.gameObject.SetActive(false);
                else pageCounter.Initialize(Index + 1, pageCount);
            }

            // Cleared so repeated Initialize calls don't forward events twice; inactive children
            // are included.
            entries.Clear();
            foreach (var childEntry in GetComponentsInChildren<IPageEntry>(true)) {
                entries.Add(childEntry);
                childEntry.Initialize(scaler);
            }
        }

        public void SetActive(bool isActive) { gameObject.SetActive(isActive); }

        public void OnClose() {
            foreach (var entry in entries) entry.OnClose();
        }

        public void OnOpen() {
            SetActive(true);
            foreach (var entry in entries) entry.OnOpen();
        }

        public void OnOpenDone() {
            foreach (var entry in entries) entry.OnOpenDone();
        }
    }
}
