// Stand-in for TextMeshPro's TMP_TextInfo, TMP_LinkInfo, TMP_CharacterInfo and TMP_TextUtilities (the package can't be had here).
using UnityEngine;

namespace TMPro
{
    /// What the last layout of a text produced; characters are the visible ones (tags removed).
    public class TMP_TextInfo
    {
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public int linkCount;
    }

    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        private readonly string linkId;

        public TMP_LinkInfo(string linkId, int firstCharacterIndex, int length)
        {
            this.linkId = linkId;
            linkTextfirstCharacterIndex = firstCharacterIndex;
            linkTextLength = length;
        }

        public string GetLinkID() => linkId ?? "";
    }

    /// A character's box in the text's local space; ascender/descender are its line's top and bottom.
    public struct TMP_CharacterInfo
    {
        public int lineNumber;
        public int pageNumber;
        public float ascender;
        public float descender;
        public Vector3 bottomLeft;
        public Vector3 topRight;
    }

    public static class TMP_TextUtilities
    {
        /// The index in textInfo.linkInfo of the link whose character box holds the screen point
        /// (characters of other pages don't count in page mode), else -1.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, position, camera, out Vector2 point);
            var info = text.textInfo;
            for (int i = 0; i < info.linkCount; i++)
            {
                var link = info.linkInfo[i];
                for (int c = link.linkTextfirstCharacterIndex; c < link.linkTextfirstCharacterIndex + link.linkTextLength; c++)
                {
                    var box = info.characterInfo[c];
                    bool shown = text.overflowMode != TextOverflowModes.Page || box.pageNumber + 1 == text.pageToDisplay;
                    if (shown && point.x >= box.bottomLeft.x && point.x <= box.topRight.x && point.y >= box.bottomLeft.y && point.y <= box.topRight.y)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
    }
}
