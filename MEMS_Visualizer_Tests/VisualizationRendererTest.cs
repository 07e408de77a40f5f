using System;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MEMS_Visualizer;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;

namespace MEMS_Visualizer_Tests
{
    /// <summary>
    /// Checks the rotation each storyboard plays; WPF elements need an STA thread.
    /// </summary>
    [TestClass()]
    public class VisualizationRendererTest
    {
        [STATestMethod()]
        public void loadData_WithValidData()
        {
            Vector3D[] vectors = new Vector3D[]{
            new Vector3D(0.0,0.0,0.0),
            new Vector3D(1.0,1.0,1.0),
            };

            // One tick per vector; addRotation takes them as pairs at the same index.
            int[] ticks = new int[] 
            {
                0,
                43
            };

            MovementData md = new MovementData();
            for (int i = 0; i < vectors.Length; ++i)
            {
                md.addRotation(vectors[i], ticks[i]);
            }


            VisualizationRenderer vr = new VisualizationRenderer(md);
            // Checks one thumb position per rotation, and one animation per rotation after the
            // neutral pose's.
            Assert.AreEqual(md.RotationSequence.Count, md.ThumbPositionSequence.Count);
            Assert.AreEqual(md.RotationSequence.Count + 1, vr.rotationAnimations.Count);

            int i2 = 0;
            foreach (Vector3D v in vectors)
            {
                //convert tilt components to quaternions
                Quaternion qX = new Quaternion(new Vector3D(1.0, 0, 0), v.X);
                Quaternion qY = new Quaternion(new Vector3D(0, 1.0, 0), v.Y);
                Quaternion qZ = new Quaternion(new Vector3D(0, 0, 1.0), v.Z);

                //combine quaternions
                Quaternion q = qZ * qY * qX;

                //create a rotational animation
                Rotation3DAnimation rotation3DAnimation = new Rotation3DAnimation(new QuaternionRotation3D(q), vr.animationTime);

                // Storyboard does not override Equals, so the rotation and time each one plays are
                // compared; the renderer's entry 0 is the neutral pose, so this one is a slot on.
                Rotation3DAnimation actual = (Rotation3DAnimation)vr.rotationAnimations[i2 + 1].Children[0];
                Assert.AreEqual(((QuaternionRotation3D)rotation3DAnimation.To).Quaternion, ((QuaternionRotation3D)actual.To).Quaternion);
                Assert.AreEqual(rotation3DAnimation.Duration, actual.Duration);

                ++i2;
            }

        }

    }
}
