/*
 * Tests that building a FileLoader from a path and a MovementData parses a text file, one pose per
 * line, into that MovementData's RotationSequence and ThumbPositionSequence. Each test writes
 * lines to a temp file, constructs the loader, then reads the sequences back and compares them
 * with the values it wrote.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MEMS_Visualizer;
using System.Windows.Media.Media3D;
using System.IO;
using System.Globalization;
using System.Windows.Media.Animation;

namespace MEMS_Visualizer_Tests
{
    [TestClass()]
    public class FileLoaderTest
    {
        [TestMethod()]
        public void loadData_WithValidData()
        {
            // Written to the system's temp folder; every test here writes the same file, so they
            // cannot run in parallel.
            string filename = Path.Combine(Path.GetTempPath(), "MyTest.txt");
            Vector3D[] vectors = new Vector3D[]{
            new Vector3D(0.0,0.0,0.0),
            new Vector3D(1.0,1.0,1.0),
            };

            string[] lines = new string[]
            {
                vectors[0].ToString(CultureInfo.InvariantCulture),
                vectors[1].ToString(CultureInfo.InvariantCulture)
            };

            // Each line is written with Vector3D.ToString() in the invariant culture, the pose
            // file's format in any locale: dot decimals, commas between the numbers.
            File.WriteAllLines(filename, lines);

            MovementData md = new MovementData();
            // Constructing the loader is what reads the file into md; the test only inspects md
            // afterwards.
            FileLoader fl = new FileLoader(filename, md);

            // i pairs each parsed rotation with the vector written at the same position, so the
            // order of lines must carry through to RotationSequence.
            int i = 0;
            foreach (Vector3D v in md.RotationSequence)
            {
                // The 0.0001 tolerance absorbs rounding between the written text and the parsed
                // double.
                Assert.AreEqual(vectors[i].X, v.X, 0.0001, "File was not read properly." + vectors[i].X + " != " + v.X);
                Assert.AreEqual(vectors[i].Y, v.Y, 0.0001, "File was not read properly." + vectors[i].Y + " != " + v.Y);
                Assert.AreEqual(vectors[i].Z, v.Z, 0.0001, "File was not read properly." + vectors[i].Z + " != " + v.Z);

                ++i;
            }

        }

        [TestMethod()]
        public void loadData_WithLineBreaks()
        {
            // Same file as the other tests; each test overwrites it.
            string filename = Path.Combine(Path.GetTempPath(), "MyTest.txt");
            Vector3D[] vectors = new Vector3D[]{
            new Vector3D(0.0,0.0,0.0),
            new Vector3D(1.0,1.0,1.0),
            };

            // The empty string becomes a blank line between the two poses; a blank that produced
            // an entry would be compared with vectors[1], or push i past the end of vectors.
            string[] lines = new string[]
            {
                vectors[0].ToString(CultureInfo.InvariantCulture),
                "",
                vectors[1].ToString(CultureInfo.InvariantCulture)
            };

            File.WriteAllLines(filename, lines);
            
            MovementData md = new MovementData();
            FileLoader fl = new FileLoader(filename, md);

            int i = 0;
            foreach (Vector3D v in md.RotationSequence)
            {
                Assert.AreEqual(vectors[i].X, v.X, 0.0001, "File was not read properly." + vectors[i].X + " != " + v.X);
                Assert.AreEqual(vectors[i].Y, v.Y, 0.0001, "File was not read properly." + vectors[i].Y + " != " + v.Y);
                Assert.AreEqual(vectors[i].Z, v.Z, 0.0001, "File was not read properly." + vectors[i].Z + " != " + v.Z);

                ++i;
            }

        }

        [TestMethod()]
        public void loadData_SkipsLineWithoutNumbers()
        {
            // A blank line between two poses adds no neutral step; the fourth number is the thumb.
            string filename = Path.Combine(Path.GetTempPath(), "MyTest.txt");
            // The first line separates its numbers with commas and the second with spaces, so both
            // separators are expected to parse.
            File.WriteAllLines(filename, new string[] { "10, 20, 30, 5", "", "-45 0 90 60" });

            MovementData md = new MovementData();
            FileLoader fl = new FileLoader(filename, md);

            // A count of 2 from three lines shows the blank line produced nothing.
            Assert.AreEqual(2, md.RotationSequence.Count);
            Assert.AreEqual(new Vector3D(10, 20, 30), md.RotationSequence[0]);
            Assert.AreEqual(new Vector3D(-45, 0, 90), md.RotationSequence[1]);
            // CollectionAssert compares element by element in order, so the thumb values must
            // follow their lines: 5, then 60.
            CollectionAssert.AreEqual(new double[] { 5, 60 }, md.ThumbPositionSequence);
        }

    }
}
