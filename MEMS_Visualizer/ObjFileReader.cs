using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MEMS_Visualizer
{
    /// <summary>
    /// Reads obj vertex and face lines into WPF collections; other line kinds are ignored.
    /// </summary>
    class ObjFIleReader
    {
        public Point3DCollection Vs { get { return vs; } }
        public Int32Collection Fs { get { return fs; } }
        private string fileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hand_blocky_4pm.obj");
        private Point3DCollection vs = new Point3DCollection();
        private Int32Collection fs = new Int32Collection();
        public ObjFIleReader()
        {
            readFile();
        }

        private void readFile()
        {
            // The file is read from the program's own folder, so it must be copied there or the
            // constructor throws.
            var lines = System.IO.File.ReadAllLines(fileName);
            foreach(var line in lines)
            {
                // A "vn" or "vt" line also starts with "v" and would be read as a position, so the
                // file must hold only plain "v" lines.
                if (line.StartsWith("v"))
                {
                    // A single space must separate the fields; a doubled space gives an empty
                    // piece and Parse throws. Numbers use a dot decimal in any locale.
                    var components = line.Split(' ');
                    double x = double.Parse(components[1], System.Globalization.CultureInfo.InvariantCulture);
                    double y = double.Parse(components[2], System.Globalization.CultureInfo.InvariantCulture);
                    double z = double.Parse(components[3], System.Globalization.CultureInfo.InvariantCulture);
                    vs.Add(new Point3D(x, y, z));
                }

                // Only the first three indices of each face are read, so faces must be triangles,
                // and "1/2/3" style entries fail to parse.
                if (line.StartsWith("f"))
                {
                    var components = line.Split(' ');
                    // Obj indices start at 1, so subtracting 1 makes them match WPF's zero-based
                    // positions; face 1 2 3 becomes 0 1 2.
                    int n0 = int.Parse(components[1]) - 1;
                    int n1 = int.Parse(components[2]) - 1;
                    int n2 = int.Parse(components[3]) - 1;
                    fs.Add(n0);
                    fs.Add(n1);
                    fs.Add(n2);
                }
            }
        }
    }
}
