using UnityEngine;

namespace SO
{
    /// <summary>
    /// A instance of this class represents an evidence category; its colour marks the evidences,
    /// links and notebook pages of that category.
    /// </summary>
    [CreateAssetMenu(menuName = "EDDi/Resources and Evidences/Category Type")]
    public class CategoryType : ScriptableObject
    {
        [SerializeField] private Color color;

        public Color Color => color;
    }
}
