/*
 * Stores a loaded sequence as two parallel lists, one rotation vector and one thumb value per
 * sample, kept equal in length because addRotation and clearData always change both together.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace MEMS_Visualizer
{
    public class MovementData
    {
        private Vector3DCollection rotationSequence = new Vector3DCollection();
        private List<double> thumbPositionSequence = new List<double>();

        public Vector3DCollection RotationSequence
        {
            get { return rotationSequence; }
        }

        public List<double> ThumbPositionSequence
        {
            get { return thumbPositionSequence; }
        }
        
        /// <summary>
        /// Both lists grow together, so index i in each refers to the same sample.
        /// </summary>
        public void addRotation(Vector3D rotation, double thumbPosition)
        {
            rotationSequence.Add(rotation);
            thumbPositionSequence.Add(thumbPosition);
        }

        public void clearData()
        {
            rotationSequence.Clear();
            thumbPositionSequence.Clear();
        }
    }
}
