/*
 * Builds the 3D hand shown in the scene: the constructor records a thumb angle, an ObjFIleReader
 * reads vertices and triangles from the OBJ file, and transformThumb rotates only the thumb
 * vertices before they are written into the mesh. One mesh and one model are shared by every
 * loading step, and Model hands out that same model. The thumb angle is applied once, while the
 * constructor runs, so changing ThumbPosition afterwards leaves the mesh as it was. loadModel
 * fills the same mesh and model from coordinates written in the code instead of the file.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MEMS_Visualizer
{
    /// <summary>
    /// Holds a single mesh and a single model for its lifetime; each loading method overwrites
    /// their positions, triangles and material instead of creating new objects.
    /// </summary>
    class HandModel
    {
        /// <summary>
        /// Returns the same GeometryModel3D instance every time; by the time the constructor
        /// returns it already holds the geometry and material, so it can be placed in a scene
        /// directly.
        /// </summary>
        public GeometryModel3D Model { get { return model;} }
        GeometryModel3D model = new GeometryModel3D();
        /// <summary>
        /// Shared by loadFromObj, transformThumb and loadModel: indices and positions are written
        /// to it in separate steps, so both must come from the same source for each index to point
        /// at a real vertex.
        /// </summary>
        MeshGeometry3D mesh = new MeshGeometry3D();
        /// <summary>
        /// Rotation of the thumb in degrees, as passed to the Quaternion constructor; only its
        /// value at construction time matters, because transformThumb runs just once, from the
        /// constructor.
        /// </summary>
        public double ThumbPosition { get; set; }
        public HandModel(double thumbPosition)
        {
            // Must be set before loadFromObj, since transformThumb reads it to build the rotation;
            // with these two lines swapped the angle would still be the default 0 and the thumb
            // would never move.
            ThumbPosition = thumbPosition;
            loadFromObj();
        }

        /// <summary>
        /// Builds the mesh from the OBJ data: triangle indices are taken as read, vertex positions
        /// pass through the thumb rotation, and then the geometry and a two-layer material are
        /// attached to the model.
        /// </summary>
        private void loadFromObj()
        {
            // The reader parses the whole file in its own constructor, so a missing file or an
            // unparsable line throws here and no HandModel is created.
            ObjFIleReader reader = new ObjFIleReader();
            // The reader has already turned the OBJ's 1-based face numbers into 0-based indices
            // that follow the order of Vs; every three entries form one triangle.
            mesh.TriangleIndices = reader.Fs;
            // transformThumb keeps the vertices in their original order, so the indices set on the
            // line above still point at the right vertices after the thumb has moved.
            transformThumb(reader.Vs);

            // Geometry is attached only after both indices and positions are on the mesh, so the
            // model never shows a half-filled mesh.
            model.Geometry = mesh;

            /* set color on hand */
            MaterialGroup materialGroup = new MaterialGroup();
            // Aqua diffuse gives the base colour, and the white specular layer added after it
            // paints highlights on top of that colour.
            DiffuseMaterial diffuseMaterial = new DiffuseMaterial(System.Windows.Media.Brushes.Aqua);
            // A specular power of 88.8 is fairly high, which keeps the white highlights small and
            // sharp; a lower power would spread them wider over the hand.
            SpecularMaterial specularMaterial = new SpecularMaterial(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White), 88.8);
            materialGroup.Children.Add(diffuseMaterial);
            materialGroup.Children.Add(specularMaterial);
            // No BackMaterial is set on this path, so WPF does not draw a triangle seen from
            // behind; the winding order of each OBJ face decides which side is visible.
            model.Material = materialGroup;
        }

        /// <summary>
        /// Transforms the thumb given its position. Renders the thumb, along with the body of the hand.
        /// </summary>
        /// <param name="vs">The vertices of the hand mesh.</param>
        private void transformThumb(Point3DCollection vs)
        {
            // The thumb vertices, written with the same six decimal places as the mesh data; a
            // vertex is moved only if it equals one of these twelve points exactly, so a vertex
            // that differs in any digit stays with the hand body.
            var thumbPoints = new Point3DCollection();
            thumbPoints.Add(new Point3D(1.766029, 0.832983, 2.324868));
            thumbPoints.Add(new Point3D(1.766029, 0.832983, 0.344439));
            thumbPoints.Add(new Point3D(0.49092, 0.236298, 2.324868));
            thumbPoints.Add(new Point3D(0.49092, 0.236298, 0.34444));
            thumbPoints.Add(new Point3D(2.235071, -0.500668, 1.939244));
            thumbPoints.Add(new Point3D(2.23507, -0.703813, 0.836176));
            thumbPoints.Add(new Point3D(1.178313, -0.330109, 1.939244));
            thumbPoints.Add(new Point3D(1.178313, -0.533254, 0.836177));
            thumbPoints.Add(new Point3D(1.713477, -2.067551, 0.83523));
            thumbPoints.Add(new Point3D(1.713477, -2.108514, 0.182843));
            thumbPoints.Add(new Point3D(1.166625, -1.98444, 0.83523));
            thumbPoints.Add(new Point3D(1.166625, -2.025403, 0.182843));

            // The center at which the model should be rotated about, point P
            Point3D center = new Point3D(1.166625, -2.025403, 0.182843);

            // Vector defining the direction towards which the model would travel along to make the turn
            Point3D direction = new Point3D(-1.2573, 0.2001, -0.0416);
            // This pivot is itself one of the twelve thumb vertices, so under the rotation that
            // vertex stays in place while the rest of the thumb swings around it.
            Point3D point = new Point3D(0.49092, 0.236298, 2.324868);
            // A new Matrix3D starts as the identity, so the only change it carries is the RotateAt
            // applied below.
            Matrix3D matrix = new Matrix3D();
            // The axis is normal to the plane through center, direction and point: center −
            // direction is about (2.42, −2.23, 0.22), center − point about (0.68, −2.26, −2.14),
            // and their cross product comes to roughly (5.27, 5.34, −3.98).
            Vector3D plane = Vector3D.CrossProduct(center - direction, center - point);
            // The angle is taken in degrees and only the direction of the axis counts, not its
            // length; a ThumbPosition of 0 gives the identity rotation, so every vertex keeps its
            // OBJ position, while 90 turns the thumb a quarter turn about the axis.
            Quaternion quaternion = new Quaternion(plane, ThumbPosition);
            // RotateAt moves point to the origin, rotates, and moves it back, so the pivot of the
            // turn is point; center serves only to help define the axis.
            matrix.RotateAt(quaternion, point);


            // A new collection is built instead of changing vs, so the reader's own vertex list
            // keeps the unrotated coordinates.
            Point3DCollection positions = new Point3DCollection();
            foreach (var vertex in vs)
            {
                // Contains compares Point3D values for exact equality and scans all twelve thumb
                // points for each vertex; if several mesh vertices share a thumb coordinate, each
                // one of them is rotated.
                if (thumbPoints.Contains(vertex))
                {
                    // The same matrix is used for every thumb vertex, so the thumb turns as one
                    // rigid piece around the pivot.
                    positions.Add(matrix.Transform(vertex));
                }
                else
                {
                    // Every other vertex is copied unchanged, which keeps the body of the hand
                    // still and keeps one output position for each input position.
                    positions.Add(vertex);
                }
            }
            // Replaces whatever positions the shared mesh held before; the new count equals the
            // count of vs, so the triangle indices set in loadFromObj stay in range.
            mesh.Positions = positions;
        }

        /// <summary>
        /// Loads a cube that is thicker closer to one end, tapering toward the other end.
        /// </summary>
        private void loadModel()
        {
            // specify normals
            Vector3DCollection normals = new Vector3DCollection();
            normals.Add(new Vector3D(1e-06, 1, -0));
            normals.Add(new Vector3D(-1e-06, -1, 0));
            normals.Add(new Vector3D(-1, 3e-06, 0));
            normals.Add(new Vector3D(-0.745796, -0.666174, 0));
            normals.Add(new Vector3D(-0.135864, -0.990727, 0));
            normals.Add(new Vector3D(0, -1e-06, 1));
            normals.Add(new Vector3D(0.423839, -0.905738, 0));
            normals.Add(new Vector3D(-1, 1e-06, 2e-06));
            normals.Add(new Vector3D(-0.175359, 0.940176, -0.292091));
            normals.Add(new Vector3D(0.363151, -0.93173, 0));
            normals.Add(new Vector3D(-0.981574, 0.191082, 1e-06));
            normals.Add(new Vector3D(0.154904, 0.98793, -1e-06));
            normals.Add(new Vector3D(-0.999962, 0.008519, -0.001568));
            normals.Add(new Vector3D(0.125175, -0.267498, -0.955393));
            normals.Add(new Vector3D(-0.103728, -0.642685, 0.759076));
            normals.Add(new Vector3D(0.935488, 0.347515, -0.064));
            normals.Add(new Vector3D(-0.149966, -0.986748, 0.061958));
            normals.Add(new Vector3D(0.061123, 0.402184, -0.913516));
            normals.Add(new Vector3D(-0.089164, -0.552445, 0.828767));
            normals.Add(new Vector3D(0.944158, -0.328845, 0.020647));
            normals.Add(new Vector3D(-0.978178, 0.200803, -0.053353));
            normals.Add(new Vector3D(0.445915, -0.855549, 0.26305));
            normals.Add(new Vector3D(-0.090523, -0.950322, 0.297814));
            normals.Add(new Vector3D(0.240573, -0.025327, -0.9703));
            normals.Add(new Vector3D(0.18824, -0.799408, -0.570537));
            normals.Add(new Vector3D(-0.282582, -0.236002, -0.929758));
            normals.Add(new Vector3D(-0.218045, 0.227208, -0.949122));
            normals.Add(new Vector3D(0.080361, -0.951621, 0.296579));
            normals.Add(new Vector3D(0.383441, -0.882574, 0.272094));
            normals.Add(new Vector3D(-0.981791, -0.17843, 0.06518));
            normals.Add(new Vector3D(0.219723, 0.930561, -0.29288));
            normals.Add(new Vector3D(-1, 1e-06, 0));
            normals.Add(new Vector3D(-0.578248, -0.802368, 0.147767));
            normals.Add(new Vector3D(-1e-06, -0.989214, 0.14648));
            normals.Add(new Vector3D(0, 1e-06, 1));
            normals.Add(new Vector3D(0.423838, -0.905738, -0));
            normals.Add(new Vector3D(0.120399, -0.992726, 0));
            normals.Add(new Vector3D(-1, -1e-06, -1e-06));
            normals.Add(new Vector3D(0.423246, -0.904473, 0.052838));
            normals.Add(new Vector3D(-0.998287, 3e-06, 0.058504));
            normals.Add(new Vector3D(1e-06, 0.981749, 0.19018));
            normals.Add(new Vector3D(0.509318, -0.860579, 0));
            normals.Add(new Vector3D(-0.999973, 0.007373, -0.000463));
            normals.Add(new Vector3D(-0.981575, -0.191079, 1e-06));
            normals.Add(new Vector3D(-0.096114, -0.595502, -0.797584));
            normals.Add(new Vector3D(-0.123445, 0.992351, 0));
            normals.Add(new Vector3D(0.112052, -0.239454, 0.96442));
            normals.Add(new Vector3D(0.956445, 0.291914, -0));
            normals.Add(new Vector3D(-0.149966, -0.986748, 0.061957));
            normals.Add(new Vector3D(0.064531, 0.399826, -0.914317));
            normals.Add(new Vector3D(-0.084351, -0.55501, 0.827556));
            normals.Add(new Vector3D(0.924297, -0.375361, 0.069127));
            normals.Add(new Vector3D(-0.978177, 0.200808, -0.053354));
            normals.Add(new Vector3D(0.241626, -0.031836, -0.969847));
            normals.Add(new Vector3D(0.166927, -0.690191, -0.704111));
            normals.Add(new Vector3D(-0.186132, -0.596322, -0.780868));
            normals.Add(new Vector3D(-0.2421, 0.348489, -0.905507));
            normals.Add(new Vector3D(-0.981791, -0.178431, 0.06518));

            //specify vertices of the cube
            Point3DCollection positions = new Point3DCollection();
            // The thirty-seven vertices are indexed from 0 in the order they are added; the twelve
            // thumb points listed in transformThumb appear among them with the same coordinates.
            positions.Add(new Point3D(-2.017476, 0.832988, 0.34444));
            positions.Add(new Point3D(-2.017476, 0.832988, 2.324869));
            positions.Add(new Point3D(1.766029, 0.832983, 2.324868));
            positions.Add(new Point3D(1.766029, 0.832983, 0.344439));
            positions.Add(new Point3D(-2.017477, 0.236301, 0.34444));
            positions.Add(new Point3D(-2.017477, 0.236301, 2.324869));
            positions.Add(new Point3D(0.49092, 0.236298, 2.324868));
            positions.Add(new Point3D(0.49092, 0.236298, 0.34444));
            positions.Add(new Point3D(-2.017476, 0.832988, 2.741454));
            positions.Add(new Point3D(1.766029, 0.832983, 2.741454));
            positions.Add(new Point3D(-2.017476, 0.236301, 2.741455));
            positions.Add(new Point3D(0.49092, 0.236298, 2.741454));
            positions.Add(new Point3D(-2.017477, 0.832987, -0.588495));
            positions.Add(new Point3D(1.766028, 0.832982, -0.588496));
            positions.Add(new Point3D(-2.017478, 0.236301, -0.588495));
            positions.Add(new Point3D(0.49092, 0.236297, -0.588495));
            positions.Add(new Point3D(2.235071, -0.500668, 1.939244));
            positions.Add(new Point3D(2.23507, -0.703813, 0.836176));
            positions.Add(new Point3D(1.178313, -0.330109, 1.939244));
            positions.Add(new Point3D(1.178313, -0.533254, 0.836177));
            positions.Add(new Point3D(1.713477, -2.067551, 0.83523));
            positions.Add(new Point3D(1.713477, -2.108514, 0.182843));
            positions.Add(new Point3D(1.166625, -1.98444, 0.83523));
            positions.Add(new Point3D(1.166625, -2.025403, 0.182843));
            positions.Add(new Point3D(0.092233, 1.095427, -1.010341));
            positions.Add(new Point3D(-2.075555, 0.534644, -0.646572));
            positions.Add(new Point3D(1.272648, 0.540984, -0.701831));
            positions.Add(new Point3D(-0.840214, 0.074856, -0.745823));
            positions.Add(new Point3D(-2.035815, 0.236168, -2.498514));
            positions.Add(new Point3D(1.74769, 0.236163, -2.498514));
            positions.Add(new Point3D(-2.035816, -0.360518, -2.498513));
            positions.Add(new Point3D(0.472581, -0.360522, -2.498514));
            positions.Add(new Point3D(0.073895, 0.498608, -2.92036));
            positions.Add(new Point3D(-2.093893, -0.062175, -2.556591));
            positions.Add(new Point3D(1.25431, -0.055835, -2.61185));
            positions.Add(new Point3D(-0.858553, -0.521963, -2.655842));
            positions.Add(new Point3D(-0.448465, -0.15638, -3.032776));

            // Written to the same mesh that loadFromObj fills, so calling this method replaces the
            // OBJ positions and with them any rotation of the thumb.
            mesh.Positions = positions;


            //specify texture-coordinates (here 1 on 1)
            PointCollection texturecoordinates = new PointCollection();
            texturecoordinates.Add(new Point(0, 1));
            texturecoordinates.Add(new Point(1, 1));
            texturecoordinates.Add(new Point(0, 0));
            texturecoordinates.Add(new Point(0, 0));
            texturecoordinates.Add(new Point(1, 1));
            texturecoordinates.Add(new Point(1, 0));

            
            // Read in threes, each triple naming one triangle by vertex index; WPF treats a
            // triangle whose vertices run counterclockwise as seen by the viewer as its front
            // face.
            Int32Collection Triangleindeces = new Int32Collection();
            Triangleindeces.Add(2);
            Triangleindeces.Add(3);
            Triangleindeces.Add(4);
            Triangleindeces.Add(8);
            Triangleindeces.Add(7);
            Triangleindeces.Add(6);
            Triangleindeces.Add(1);
            Triangleindeces.Add(5);
            Triangleindeces.Add(6);
            Triangleindeces.Add(6);
            Triangleindeces.Add(7);
            Triangleindeces.Add(12);
            Triangleindeces.Add(7);
            Triangleindeces.Add(8);
            Triangleindeces.Add(20);
            Triangleindeces.Add(5);
            Triangleindeces.Add(15);
            Triangleindeces.Add(28);
            Triangleindeces.Add(11);
            Triangleindeces.Add(12);
            Triangleindeces.Add(10);
            Triangleindeces.Add(3);
            Triangleindeces.Add(10);
            Triangleindeces.Add(12);
            Triangleindeces.Add(2);
            Triangleindeces.Add(6);
            Triangleindeces.Add(11);
            Triangleindeces.Add(3);
            Triangleindeces.Add(2);
            Triangleindeces.Add(9);
            Triangleindeces.Add(13);
            Triangleindeces.Add(25);
            Triangleindeces.Add(33);
            Triangleindeces.Add(8);
            Triangleindeces.Add(16);
            Triangleindeces.Add(27);
            Triangleindeces.Add(1);
            Triangleindeces.Add(13);
            Triangleindeces.Add(26);
            Triangleindeces.Add(4);
            Triangleindeces.Add(14);
            Triangleindeces.Add(25);
            Triangleindeces.Add(19);
            Triangleindeces.Add(20);
            Triangleindeces.Add(24);
            Triangleindeces.Add(8);
            Triangleindeces.Add(4);
            Triangleindeces.Add(18);
            Triangleindeces.Add(7);
            Triangleindeces.Add(19);
            Triangleindeces.Add(17);
            Triangleindeces.Add(3);
            Triangleindeces.Add(17);
            Triangleindeces.Add(18);
            Triangleindeces.Add(23);
            Triangleindeces.Add(24);
            Triangleindeces.Add(22);
            Triangleindeces.Add(18);
            Triangleindeces.Add(22);
            Triangleindeces.Add(24);
            Triangleindeces.Add(17);
            Triangleindeces.Add(19);
            Triangleindeces.Add(23);
            Triangleindeces.Add(17);
            Triangleindeces.Add(21);
            Triangleindeces.Add(22);
            Triangleindeces.Add(13);
            Triangleindeces.Add(29);
            Triangleindeces.Add(34);
            Triangleindeces.Add(14);
            Triangleindeces.Add(27);
            Triangleindeces.Add(35);
            Triangleindeces.Add(15);
            Triangleindeces.Add(31);
            Triangleindeces.Add(36);
            Triangleindeces.Add(37);
            Triangleindeces.Add(33);
            Triangleindeces.Add(30);
            Triangleindeces.Add(36);
            Triangleindeces.Add(37);
            Triangleindeces.Add(35);
            Triangleindeces.Add(31);
            Triangleindeces.Add(34);
            Triangleindeces.Add(37);
            Triangleindeces.Add(34);
            Triangleindeces.Add(29);
            Triangleindeces.Add(33);
            Triangleindeces.Add(16);
            Triangleindeces.Add(28);
            Triangleindeces.Add(36);
            Triangleindeces.Add(16);
            Triangleindeces.Add(32);
            Triangleindeces.Add(35);
            Triangleindeces.Add(26);
            Triangleindeces.Add(34);
            Triangleindeces.Add(31);
            Triangleindeces.Add(14);
            Triangleindeces.Add(30);
            Triangleindeces.Add(33);
            Triangleindeces.Add(1);
            Triangleindeces.Add(2);
            Triangleindeces.Add(4);
            Triangleindeces.Add(5);
            Triangleindeces.Add(8);
            Triangleindeces.Add(6);
            Triangleindeces.Add(2);
            Triangleindeces.Add(1);
            Triangleindeces.Add(6);
            Triangleindeces.Add(11);
            Triangleindeces.Add(6);
            Triangleindeces.Add(12);
            Triangleindeces.Add(19);
            Triangleindeces.Add(7);
            Triangleindeces.Add(20);
            Triangleindeces.Add(5);
            Triangleindeces.Add(28);
            Triangleindeces.Add(8);
            Triangleindeces.Add(9);
            Triangleindeces.Add(11);
            Triangleindeces.Add(10);
            Triangleindeces.Add(7);
            Triangleindeces.Add(3);
            Triangleindeces.Add(12);
            Triangleindeces.Add(28);
            Triangleindeces.Add(16);
            Triangleindeces.Add(8);
            Triangleindeces.Add(9);
            Triangleindeces.Add(2);
            Triangleindeces.Add(11);
            Triangleindeces.Add(10);
            Triangleindeces.Add(3);
            Triangleindeces.Add(9);
            Triangleindeces.Add(29);
            Triangleindeces.Add(13);
            Triangleindeces.Add(33);
            Triangleindeces.Add(8);
            Triangleindeces.Add(27);
            Triangleindeces.Add(4);
            Triangleindeces.Add(1);
            Triangleindeces.Add(26);
            Triangleindeces.Add(5);
            Triangleindeces.Add(4);
            Triangleindeces.Add(25);
            Triangleindeces.Add(1);
            Triangleindeces.Add(27);
            Triangleindeces.Add(14);
            Triangleindeces.Add(4);
            Triangleindeces.Add(23);
            Triangleindeces.Add(19);
            Triangleindeces.Add(24);
            Triangleindeces.Add(26);
            Triangleindeces.Add(15);
            Triangleindeces.Add(5);
            Triangleindeces.Add(20);
            Triangleindeces.Add(8);
            Triangleindeces.Add(18);
            Triangleindeces.Add(25);
            Triangleindeces.Add(13);
            Triangleindeces.Add(1);
            Triangleindeces.Add(3);
            Triangleindeces.Add(7);
            Triangleindeces.Add(17);
            Triangleindeces.Add(4);
            Triangleindeces.Add(3);
            Triangleindeces.Add(18);
            Triangleindeces.Add(21);
            Triangleindeces.Add(23);
            Triangleindeces.Add(22);
            Triangleindeces.Add(20);
            Triangleindeces.Add(18);
            Triangleindeces.Add(24);
            Triangleindeces.Add(21);
            Triangleindeces.Add(17);
            Triangleindeces.Add(23);
            Triangleindeces.Add(18);
            Triangleindeces.Add(17);
            Triangleindeces.Add(22);
            Triangleindeces.Add(26);
            Triangleindeces.Add(13);
            Triangleindeces.Add(34);
            Triangleindeces.Add(30);
            Triangleindeces.Add(14);
            Triangleindeces.Add(35);
            Triangleindeces.Add(28);
            Triangleindeces.Add(15);
            Triangleindeces.Add(36);
            Triangleindeces.Add(35);
            Triangleindeces.Add(37);
            Triangleindeces.Add(30);
            Triangleindeces.Add(32);
            Triangleindeces.Add(36);
            Triangleindeces.Add(35);
            Triangleindeces.Add(36);
            Triangleindeces.Add(31);
            Triangleindeces.Add(37);
            Triangleindeces.Add(37);
            Triangleindeces.Add(34);
            Triangleindeces.Add(33);
            Triangleindeces.Add(32);
            Triangleindeces.Add(16);
            Triangleindeces.Add(36);
            Triangleindeces.Add(27);
            Triangleindeces.Add(16);
            Triangleindeces.Add(35);
            Triangleindeces.Add(15);
            Triangleindeces.Add(26);
            Triangleindeces.Add(31);
            Triangleindeces.Add(25);
            Triangleindeces.Add(14);
            Triangleindeces.Add(33);
            // Replaces the triangle list on the shared mesh, so after this line both positions and
            // indices come from this method rather than from the file.
            mesh.TriangleIndices = Triangleindeces;

            // Reassigns the same mesh object, so the model shows the positions and triangles that
            // were just written.
            model.Geometry = mesh;

            // Builds the same two-layer material as loadFromObj: aqua diffuse with a sharp white
            // specular highlight above it.
            MaterialGroup materialGroup = new MaterialGroup();
            DiffuseMaterial diffuseMaterial = new DiffuseMaterial(System.Windows.Media.Brushes.Aqua);
            SpecularMaterial specularMaterial = new SpecularMaterial(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White), 88.8);
            materialGroup.Children.Add(diffuseMaterial );
            materialGroup.Children.Add(specularMaterial);
            model.Material = materialGroup;
            // Unlike loadFromObj, back faces here get the plain aqua diffuse layer, so a triangle
            // seen from behind is still drawn, only without the specular highlights.
            model.BackMaterial = diffuseMaterial;
        }
    }
}
