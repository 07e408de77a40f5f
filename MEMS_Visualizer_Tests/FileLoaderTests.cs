/*
 * Writes two known vectors to a temporary text file, one per line, and hands that file and an
 * empty MovementData to FileLoader. It then checks that the vectors in RotationSequence match the
 * written ones, in order.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Windows.Media.Media3D;
using MEMS_Visualizer;
using System.IO;
using System.Globalization;

namespace MEMS_Visualizer_Tests
{
    [TestClass]
    public class FileLoaderTests
    {
        [TestMethod]
        public void loadData_WithValidData()
        {
            string fileName = Path.Combine(Path.GetTempPath(), "MyTest.txt");
            Vector3D[] data = { new Vector3D(0.0, 0.0, 0.0), new Vector3D(1.0, 1.0, 1.0)};
            string[] lines = new string[2];
            // Each line holds the text Vector3D.ToString gives under the invariant culture, the
            // pose file's format in any locale.
            lines[0] = data[0].ToString(CultureInfo.InvariantCulture);
            lines[1] = data[1].ToString(CultureInfo.InvariantCulture);
            // WriteAllLines replaces any file left at this temp path by an earlier run.
            File.WriteAllLines(fileName, lines);
            MovementData md = new MovementData();
            // The test reads md right after construction, so it expects the FileLoader constructor
            // itself to fill md.
            FileLoader l = new FileLoader(fileName, md);
            int i = 0;
            foreach(Vector3D d in md.RotationSequence)
            {
                // Index i pairs the nth loaded vector with data[i]. The 0.0001 tolerance absorbs
                // rounding from the text round trip.
                Assert.AreEqual(data[i].X, d.X, 0.0001, "File was not read properly." + data[i].X + " != " + d.X);
                Assert.AreEqual(data[i].Y, d.Y, 0.0001, "File was not read properly." + data[i].Y + " != " + d.Y);
                Assert.AreEqual(data[i].Z, d.Z, 0.0001, "File was not read properly." + data[i].Z + " != " + d.Z);
                i++;
            }
        }
    }
}
