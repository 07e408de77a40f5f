/*
 * Builds a WPF 3D scene holding a hand model and turns each loaded rotation into its own
 * storyboard, preceded by one that returns the model to zero rotation. Every storyboard animates
 * the Rotation of a single RotateTransform3D shared by the model, found by name through the
 * viewport's name scope. startNextAnimation and startPreviousAnimation move an index through these
 * storyboards, finishing the running one first. They then rebuild the hand for the thumb value of
 * the sample the index points at.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Media.Effects;


namespace MEMS_Visualizer
{
    public class VisualizationRenderer
    {
        private Viewport3D viewport = new Viewport3D();
        private GeometryModel3D model = new GeometryModel3D();
        private Model3DGroup modelGroup = new Model3DGroup();
        private ModelVisual3D modelVisual3D = new ModelVisual3D();
        private PerspectiveCamera camera = new PerspectiveCamera();
        private DirectionalLight light = new DirectionalLight();
        private MeshGeometry3D meshGeometry3D = new MeshGeometry3D();
        private PointLight pLight = new PointLight();
        
        private Storyboard animationStoryboard = new Storyboard();
        public Duration animationTime = new Duration(TimeSpan.FromSeconds(0.5));
        private RotateTransform3D modelRotation = new RotateTransform3D();
        public List<Storyboard> rotationAnimations;
        private Vector3D currentRotation = new Vector3D(0, 0, 0);
        private MovementData loadedData;
        /// <summary>
        /// Index into rotationAnimations; storyboard k (k ≥ 1) belongs to data row k-1, and
        /// storyboard 0 is the zero pose.
        /// </summary>
        private int rotationIndex;
        public Viewport3D Viewport
        {
            get { return viewport; }
        }
        public MovementData movementData
        {
            get { return loadedData; }
            set { loadedData = value; }
        }
        public int TotalAnimations 
        {
            get { return rotationAnimations.Count; }
        }
        public int currentRotationIndex
        {
            get { return rotationIndex; }
            set { rotationIndex = value; }
        }
        
        public Vector3D CurrentRotation
        {
            get 
            {
                // At index 0 no row applies, so the zero vector is reported; at index 2 the value
                // is RotationSequence[1].
                if (currentRotationIndex == 0)
                    return new Vector3D(0,0,0);
                return movementData.RotationSequence[currentRotationIndex-1]; 
            }
        }
        public double CurrentThumbPosition
        {
            get
            {
                if (currentRotationIndex == 0)
                    return 0;
                return movementData.ThumbPositionSequence[currentRotationIndex - 1];
            }
        }
        public VisualizationRenderer(MovementData movementData) 
        {
            this.movementData = movementData;
            rotationAnimations = new List<Storyboard>(movementData.RotationSequence.Count);
            // The storyboards find their target by the name "modelRotation", which only resolves
            // once a name scope exists on the viewport they are begun on.
            NameScope.SetNameScope(viewport, new NameScope());
            viewport.RegisterName("modelRotation", modelRotation);
            currentRotationIndex = 0;

            // initializeScene replaces model with a HandModel, so it must run before the model is
            // added to modelGroup below.
            initializeScene();
            rotateModel();
            // The zero-pose storyboard is started only once the viewport has loaded.
            viewport.Loaded += new RoutedEventHandler(animationStart);
            modelGroup.Children.Add(model);
            modelVisual3D.Content = modelGroup;
            viewport.Children.Add(modelVisual3D);
            viewport.Width = 50;
            viewport.Height = 50;
        }
        private void initializeScene()
        {
            model = new HandModel(0.0).Model;

            camera.FieldOfView = 60;
            // The camera sits 7 units up the Y axis looking straight down at the origin, with -Z
            // shown as up on screen.
            camera.Position = new Point3D(0, 7, 0);
            camera.LookDirection = new Vector3D(0, -7, 0);
            camera.UpDirection = new Vector3D(0, 0, -1);
            viewport.Camera = camera;

            light.Color = Colors.White;
            light.Direction = new Vector3D(-0.61, -0.5, -0.61);
            light.Direction = new Vector3D(0, 0, -1);
            pLight.Position = camera.Position;
            pLight.Color = Colors.White;
            modelGroup.Children.Add(pLight);

            // Apply Transform
            model.Transform = modelRotation;

        }
        private void rotateModel()
        {
            Storyboard s = new Storyboard();
            // x rotation

            Rotation3DAnimation xZero = new Rotation3DAnimation(
                new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0),
                animationTime);
            s.Children.Add(xZero);
            rotationAnimations.Add(s);

            Storyboard.SetTargetName(xZero, "modelRotation");
            Storyboard.SetTargetProperty(xZero, new PropertyPath(RotateTransform3D.RotationProperty));

            foreach (Vector3D rotation in movementData.RotationSequence)
            {
                // The Quaternion constructor takes its angle in degrees, so the data's X, Y and Z
                // values are read as degrees.
                Quaternion qx = new Quaternion(new Vector3D(1, 0, 0), rotation.X);
                Quaternion qy = new Quaternion(new Vector3D(0, 1, 0), rotation.Y);
                Quaternion qz = new Quaternion(new Vector3D(0, 0, 1), rotation.Z);

                // Quaternion products don't commute, so swapping this order gives a different
                // final pose for the same three angles.
                Quaternion target = qz * qy * qx;

                // Only a To value is given, so each animation starts from whatever rotation the
                // transform holds when it begins.
                Rotation3DAnimation q = new Rotation3DAnimation(
                    new QuaternionRotation3D(target),
                    animationTime);
                Storyboard s1 = new Storyboard();

                s1.Children.Add(q);
                rotationAnimations.Add(s1);

                Storyboard.SetTargetName(q, "modelRotation");
                Storyboard.SetTargetProperty(q, new PropertyPath(RotateTransform3D.RotationProperty));
            }
        }
        private void animationStart(object sender, RoutedEventArgs e)
        {
            // Begun as controllable (last argument true) so that SkipToFill can later be called on
            // it with the same viewport.
            rotationAnimations[0].Begin(viewport, HandoffBehavior.SnapshotAndReplace, true);
            
        }
        public void startNextAnimation()
        {
            // Jumps the running storyboard to its final pose so the next animation starts from
            // that pose, not from wherever the half-finished one had reached.
            if (currentRotationIndex >= 0 && currentRotationIndex < rotationAnimations.Count)
                rotationAnimations[currentRotationIndex].SkipToFill(viewport);
            if (currentRotationIndex < rotationAnimations.Count - 1)
            {
                currentRotationIndex++;
                rotationAnimations[currentRotationIndex].Begin(viewport, HandoffBehavior.SnapshotAndReplace, true);
                // Subtracting 1 maps the storyboard index to its data row; index 1 uses
                // ThumbPositionSequence[0].
                changeThumbPosition(movementData.ThumbPositionSequence[currentRotationIndex - 1]);
            }

        }
        public void startPreviousAnimation()
        {
            if (currentRotationIndex >= 0 && currentRotationIndex < rotationAnimations.Count)
                rotationAnimations[currentRotationIndex].SkipToFill(viewport);
            if (currentRotationIndex > 0)
            {
                currentRotationIndex--;
                rotationAnimations[currentRotationIndex].Begin(viewport, HandoffBehavior.SnapshotAndReplace, true);
                // Stepping back to the zero pose resets the thumb to 0, matching
                // CurrentThumbPosition at index 0.
                if (currentRotationIndex == 0)
                    changeThumbPosition(0);
                else
                    changeThumbPosition(movementData.ThumbPositionSequence[currentRotationIndex-1]);
            }
        }

        private void autoLoadNextAnimation(object sender, EventArgs e)
        {
            // Detaches itself from the storyboard that just finished before moving on, so that
            // storyboard won't call it again if it is begun later.
            rotationAnimations[currentRotationIndex].Completed -= autoLoadNextAnimation;
            
            if (currentRotationIndex < rotationAnimations.Count - 1)
            {
                currentRotationIndex++;
                rotationAnimations[currentRotationIndex].Begin(viewport, HandoffBehavior.SnapshotAndReplace, true);
                changeThumbPosition(movementData.ThumbPositionSequence[currentRotationIndex - 1]);
            }
        }

        public void changeThumbPosition(double thumbPosition)
        {
            // The hand is rebuilt rather than edited. The old model is removed and a new HandModel
            // is created for the thumb value. The new model takes over the old Transform, so it
            // keeps following the shared rotation that the storyboards animate.
            modelGroup.Children.Remove(model);
            Transform3D currentModelTransform = model.Transform;
            model = new HandModel(thumbPosition).Model;
            model.Transform = currentModelTransform;
            modelGroup.Children.Add(model);
        }
        
    }
}
