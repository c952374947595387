using System;
using System.Windows;
using System.Windows.Media;

namespace evranex.com.magic.view
{
    /// <summary>
    /// A ring that fills clockwise from the top as Percentage goes from 0 to 100.
    /// </summary>
    public class CircularProgressBarElement : FrameworkElement
    {
        public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage", typeof(double),
            typeof(CircularProgressBarElement), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Percentage
        {
            get { return (double)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        protected override void OnRender(DrawingContext objContext)
        {
            double dThickness = 4, dRadius = (Math.Min(ActualWidth, ActualHeight) - dThickness) / 2;
            if (dRadius <= 0)
                return;
            Point objCentre = new Point(ActualWidth / 2, ActualHeight / 2);
            objContext.DrawEllipse(null, new Pen(Brushes.LightGray, dThickness), objCentre, dRadius, dRadius);
            double dAngle = Math.Max(0, Math.Min(Percentage, 99.99)) * 3.6 * Math.PI / 180;
            Point objStart = new Point(objCentre.X, objCentre.Y - dRadius);
            Point objEnd = new Point(objCentre.X + dRadius * Math.Sin(dAngle), objCentre.Y - dRadius * Math.Cos(dAngle));
            StreamGeometry objArc = new StreamGeometry();
            using (StreamGeometryContext objArcContext = objArc.Open())
            {
                objArcContext.BeginFigure(objStart, false, false);
                objArcContext.ArcTo(objEnd, new Size(dRadius, dRadius), 0, dAngle > Math.PI, SweepDirection.Clockwise, true, false);
            }
            objContext.DrawGeometry(null, new Pen(Brushes.SteelBlue, dThickness), objArc);
        }
    }
}
