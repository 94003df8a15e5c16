using UnityEngine;

namespace Torvotor.Percussion
{
    /// <summary>
    /// Moves the object along the Bezier curve of its control points, speed times a whole curve a second,
    /// starting over at its end.
    /// </summary>
    public class BezierController : MonoBehaviour
    {
        public Vector3[] controlPoints;
        public float speed = 1f;

        private float progress;

        protected virtual void Update()
        {
            progress = (progress + speed * Time.deltaTime) % 1f;

            Vector3[] points = (Vector3[])controlPoints.Clone();
            for (int count = points.Length - 1; count > 0; count--)
            {
                for (int i = 0; i < count; i++)
                {
                    points[i] = points[i] * (1f - progress) + points[i + 1] * progress;
                }
            }
            transform.position = points[0];
        }
    }
}
