/*
 * Shows a bitmap in a WPF image that the user can zoom with the mouse wheel and drag with the left
 * button. SetSource keeps its own copy of the bitmap and displays a converted WPF copy. The drag
 * handlers share the pointer start point and the starting offset of the image's render transform,
 * and the wheel handler scales that same transform. Once SetSource turns fill mode on, nothing
 * turns it off, so panning, zooming and resizing stay disabled from then on.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CustomControlLibrary.Helpers;
using Point = System.Windows.Point;

namespace CustomControlLibrary.Controls
{
    /// <summary>
    /// CustomImageControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomImageControl : UserControl
    {
        /// <summary>
        /// Render-transform offset the image had when the drag began.
        /// </summary>
        private Point _origin;
        /// <summary>
        /// Pointer position in border coordinates when the drag began.
        /// </summary>
        private Point _start;
        /// <summary>
        /// Set only when SetSource is called with isFill true, and never cleared.
        /// </summary>
        private bool _isFill;
        public Bitmap SourceBitmap;

        [SuppressMessage("Style", "IDE1009:멤버 이름 앞에 \"this.\"가 없음", Justification = "<보류 중>")]
        public CustomImageControl()
        {
            InitializeComponent();
            this.ImageControl.MouseWheel += ImageControl_MouseWheel;
            this.image.MouseLeftButtonDown += image_MouseLeftButtonDown;
            this.image.MouseLeftButtonUp += image_MouseLeftButtonUp;
            this.image.MouseMove += image_MouseMove;
        }

        ~CustomImageControl()
        {
            SourceBitmap?.Dispose();
        }

        public void SetSource(Bitmap bitmap, bool isFill = false)
        {
            Bitmap previousBitmap = SourceBitmap;
            // The copy is taken first because the conversion below disposes the bitmap it is
            // given.
            SourceBitmap = (Bitmap)bitmap.Clone();
            this.image.Source = bitmap.Bitmap2BitmapSource();
            bitmap?.Dispose();
            // The copy kept from the previous call is released only now, in case it was passed in.
            previousBitmap?.Dispose();

            if (isFill)
            {
                _isFill = isFill;
                this.image.Stretch = Stretch.Fill;
            }
            this.image.UpdateLayout();
        }

        public Point GetPosition => image.TranslatePoint(new Point(), this.border);
        /// <summary>
        /// Displayed width is the layout width times the transform's horizontal scale; for example,
        /// 200 after two zoom-ins (1.1 × 1.1 = 1.21) gives 242.
        /// </summary>
        public double GetImageWidth => image.ActualWidth * image.RenderTransform.Value.M11;
        public double GetImageHeight => image.ActualHeight * image.RenderTransform.Value.M22;

        public void setHeight_Width(int height, int width)
        {
            if (_isFill)
            {
                return;
            }
            this.ImageControl.Height = height;
            this.ImageControl.Width = width;
        }

        private void image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isFill)
            {
                return;
            }
            image.ReleaseMouseCapture();
        }

        private void image_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isFill)
            {
                return;
            }
            // Moves count only while the button-down handler holds capture, so plain hovering does
            // nothing.
            if (!image.IsMouseCaptured) return;
            // Measured against the border rather than the image, because the image moves as it is
            // dragged and its own coordinates would shift with it.
            var pos = e.MouseDevice.GetPosition(this.border);
            var matrix = image.RenderTransform.Value;

            // New offset is the starting offset plus pointer travel; for example, origin (10, 0),
            // start (100, 50) and pointer (130, 40) give offset (40, -10). The matrix keeps its
            // scale.
            matrix.OffsetX = _origin.X + (pos.X - _start.X);
            matrix.OffsetY = _origin.Y + (pos.Y - _start.Y);

            image.RenderTransform = new MatrixTransform(matrix);
        }

        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_isFill)
            {
                return;
            }
            if (image.IsMouseCaptured) return;
            // Capture keeps move and up events coming to the image even if the pointer leaves it.
            image.CaptureMouse();
            _start = e.GetPosition(this.border);
            _origin.X = image.RenderTransform.Value.OffsetX;
            _origin.Y = image.RenderTransform.Value.OffsetY;
        }

        private void ImageControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (_isFill)
            {
                return;
            }
            var pos = e.MouseDevice.GetPosition(image);
            var matrix = image.RenderTransform.Value;
            // A delta of zero falls to the zoom-out branch.
            if (e.Delta > 0)
            {
                // Prepending the scale around the pointer's position in image coordinates keeps
                // the pixel under the cursor in place; three steps in give 1.1³ ≈ 1.331, and one
                // step in then one out returns to 1.
                matrix.ScaleAtPrepend(1.1, 1.1, pos.X, pos.Y);
            }
            else
            {
                matrix.ScaleAtPrepend(1 / 1.1, 1 / 1.1, pos.X, pos.Y);
            }
            image.RenderTransform = new MatrixTransform(matrix);
            // Marks the wheel event handled so it does not bubble on to ancestors.
            e.Handled = true;
        }
    }

}
