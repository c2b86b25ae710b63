// Stand-in for Unity UI Extensions' UILineRenderer: keeps the line's points; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        [SerializeField]
        private Vector2[] m_points;

        public Vector2[] Points
        {
            get { return m_points; }
            set { m_points = value; }
        }
    }
}
