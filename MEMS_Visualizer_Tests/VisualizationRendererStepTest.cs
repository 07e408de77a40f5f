using System.IO;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Media3D;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MEMS_Visualizer;

namespace MEMS_Visualizer_Tests
{
    /// <summary>
    /// Opens a pose file the way MainWindow does and steps through it; WPF elements need an STA
    /// thread.
    /// </summary>
    [TestClass()]
    public class VisualizationRendererStepTest
    {
        private static MeshGeometry3D handMesh(VisualizationRenderer vr)
        {
            Model3DGroup group = (Model3DGroup)((ModelVisual3D)vr.Viewport.Children[0]).Content;
            return (MeshGeometry3D)group.Children.OfType<GeometryModel3D>().Single().Geometry;
        }

        [STATestMethod()]
        public void openFile_ShowsHandInNeutralPose()
        {
            string filename = Path.Combine(Path.GetTempPath(), "MyPoses.txt");
            File.WriteAllLines(filename, new string[] { "10, 20, 30, 5", "-45, 0, 90, 60" });
            MovementData md = new MovementData();
            FileLoader fl = new FileLoader(filename, md);

            VisualizationRenderer vr = new VisualizationRenderer(md);

            // The mesh comes from the obj file beside the program.
            MeshGeometry3D mesh = handMesh(vr);
            Assert.AreEqual(37, mesh.Positions.Count);
            Assert.AreEqual(210, mesh.TriangleIndices.Count);
            Assert.IsTrue(mesh.TriangleIndices.All(n => n >= 0 && n < 37));
            // One neutral step plus one per pose.
            Assert.AreEqual(3, vr.TotalAnimations);
            Assert.AreEqual(0, vr.currentRotationIndex);
            Assert.AreEqual(new Vector3D(0, 0, 0), vr.CurrentRotation);
            Assert.AreEqual(0.0, vr.CurrentThumbPosition);
        }

        [STATestMethod()]
        public void nextAndPrevious_StepThroughPosesAndBendThumb()
        {
            MovementData md = new MovementData();
            md.addRotation(new Vector3D(10, 20, 30), 45);
            md.addRotation(new Vector3D(-45, 0, 90), 0);
            VisualizationRenderer vr = new VisualizationRenderer(md);
            Point3D[] neutral = handMesh(vr).Positions.ToArray();

            vr.startNextAnimation();
            Assert.AreEqual(1, vr.currentRotationIndex);
            Assert.AreEqual(new Vector3D(10, 20, 30), vr.CurrentRotation);
            Assert.AreEqual(45.0, vr.CurrentThumbPosition);
            // Position 2 is a thumb vertex and moves; position 0 is on the palm and stays.
            Point3D[] bent = handMesh(vr).Positions.ToArray();
            Assert.AreNotEqual(neutral[2], bent[2]);
            Assert.AreEqual(neutral[0], bent[0]);

            // Next stops at the last pose.
            vr.startNextAnimation();
            vr.startNextAnimation();
            Assert.AreEqual(2, vr.currentRotationIndex);
            Assert.AreEqual(new Vector3D(-45, 0, 90), vr.CurrentRotation);

            // Previous stops at the neutral pose, where the thumb is straight again.
            vr.startPreviousAnimation();
            vr.startPreviousAnimation();
            vr.startPreviousAnimation();
            Assert.AreEqual(0, vr.currentRotationIndex);
            Assert.AreEqual(0.0, vr.CurrentThumbPosition);
            CollectionAssert.AreEqual(neutral, handMesh(vr).Positions.ToArray());
        }

        [STATestMethod()]
        public void openFile_ReadsDotDecimalsUnderCommaLocale()
        {
            // Both the pose file and the obj file use dot decimals, whatever the user's locale.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string filename = Path.Combine(Path.GetTempPath(), "MyPoses.txt");
                File.WriteAllLines(filename, new string[] { "10.5, -2.25, 0, 45.5" });
                MovementData md = new MovementData();
                FileLoader fl = new FileLoader(filename, md);
                Assert.AreEqual(new Vector3D(10.5, -2.25, 0), md.RotationSequence[0]);
                Assert.AreEqual(45.5, md.ThumbPositionSequence[0]);

                VisualizationRenderer vr = new VisualizationRenderer(md);
                // The first vertex of the obj file, on the palm.
                Assert.AreEqual(new Point3D(-2.017476, 0.832988, 0.34444), handMesh(vr).Positions[0]);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
