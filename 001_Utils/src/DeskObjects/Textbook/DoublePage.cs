/*
 * Page subtype with no members; Textbook widens its layout for it.
 */
using UnityEngine;

namespace DeskObjects.Textbook
{
    public class DoublePage : Page
    {
    }
}
