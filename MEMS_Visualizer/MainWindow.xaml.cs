/*
 * Hosts the visualizer window. Opening a text file clears the shared MovementData and passes it,
 * with the chosen path, to a FileLoader. It then builds a fresh VisualizationRenderer from that
 * data and shows the renderer's viewport. The Next and Previous buttons, also reachable with the
 * right and left arrow keys, step the renderer through its animations. Each step refreshes the
 * rotation and thumb labels and the index text from the renderer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Media.Media3D;
using System.Windows.Controls.Primitives;


namespace MEMS_Visualizer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One instance lasts for the window's lifetime and is reused on every load, which is why
        /// it is cleared before each file is read.
        /// </summary>
        private MovementData movementData = new MovementData();
        /// <summary>
        /// Stays null until a file has been opened, and the button handlers return early in that
        /// case.
        /// </summary>
        private VisualizationRenderer renderer;
        public MainWindow()
        {
            InitializeComponent();
            this.KeyDown += MainWindow_KeyDown;
        }
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys raise the buttons' Click event instead of calling the renderer directly,
            // so keyboard and mouse share one path, including the null-renderer guard.
            if (e.Key == Key.Right)
                NextButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, NextButton));
            if (e.Key == Key.Left)
                PreviousButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, PreviousButton));
        }
        private void fileExitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void fileOpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".txt";
            openFileDialog.Filter = "Text Documents (.txt)|*.txt";
            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                movementData.clearData();
                string filename = openFileDialog.FileName;
                FileLoader fileLoader = new FileLoader(filename, movementData);

                // A new renderer is built for each file, because it creates one storyboard per
                // loaded rotation at construction time; replacing modelView.Child swaps out the
                // previous viewport.
                renderer = new VisualizationRenderer(movementData);
                modelView.Child = renderer.Viewport;
                
                xRotationLabel.Content = renderer.CurrentRotation.X;
                yRotationLabel.Content = renderer.CurrentRotation.Y;
                zRotationLabel.Content = renderer.CurrentRotation.Z;
                thumbPositionLabel.Content = renderer.CurrentThumbPosition;

                // The renderer holds one more animation than data rows, since index 0 is the zero
                // pose, so TotalAnimations-1 equals the row count; with 3 rows this starts as
                // "0/3".
                currentIndexTextbox.Text = renderer.currentRotationIndex.ToString() + "/" + (renderer.TotalAnimations-1);
            }
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            if (renderer == null)
                return;
            renderer.startNextAnimation();
            xRotationLabel.Content = renderer.CurrentRotation.X;
            yRotationLabel.Content = renderer.CurrentRotation.Y;
            zRotationLabel.Content = renderer.CurrentRotation.Z;
            thumbPositionLabel.Content = renderer.CurrentThumbPosition;

            currentIndexTextbox.Text = renderer.currentRotationIndex.ToString() + "/" + (renderer.TotalAnimations - 1);
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (renderer == null)
                return;
            renderer.startPreviousAnimation();
            xRotationLabel.Content = renderer.CurrentRotation.X;
            yRotationLabel.Content = renderer.CurrentRotation.Y;
            zRotationLabel.Content = renderer.CurrentRotation.Z;
            thumbPositionLabel.Content = renderer.CurrentThumbPosition;

            currentIndexTextbox.Text = renderer.currentRotationIndex.ToString() + "/" + (renderer.TotalAnimations - 1);
        }
    }
}
