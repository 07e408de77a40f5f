using System;

namespace MEMS_Visualizer
{
    /// <summary>
    /// Reads the whole file as soon as it is built and pushes every line into the given movement
    /// data as an axis (x, y, z) plus an angle; a line that holds no number is skipped.
    /// </summary>
    public class FileLoader
    {
        private string fileName;
        private MovementData movementData { get; set; }

        public FileLoader(string fileName, MovementData movementData)
        {
            this.fileName = fileName;
            this.movementData = movementData;
            loadData();
        }

        private void loadData()
        {
            // Every line is parsed: a line with no number is skipped, a short line leaves its
            // missing slots at zero, and a line with more than four numbers overflows the array
            // and throws.
            var lines = System.IO.File.ReadAllLines(fileName);
            foreach(var line in lines)
            {
                //x, y, z, angle
                double[] axisAngle = new double[4];
                int idx = 0;
                // Commas and spaces both split, so "1, 0, 0, 90" gives empty pieces between them;
                // the length check drops those so only the numbers fill the array in order.
                foreach(var component in line.Split(new char[] {',', ' '}))
                {
                    if (component.Length > 0)
                    {
                        axisAngle[idx] = Convert.ToDouble(component, System.Globalization.CultureInfo.InvariantCulture);
                        idx += 1;
                    }
                }

                if (idx == 0)
                    continue;
                movementData.addRotation(new System.Windows.Media.Media3D.Vector3D(axisAngle[0], 
                    axisAngle[1], axisAngle[2]), axisAngle[3]);

            }
        }
    }
}
