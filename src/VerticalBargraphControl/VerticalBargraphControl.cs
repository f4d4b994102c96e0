/*
 * Draws a vertical bar gauge: a scale of major and minor ticks with numeric labels, a vertical
 * separator line, optional horizontal dividers across the bar, and a rectangle whose height tracks
 * a value. Every setting is a dependency property. A change to the range, ticks, colors, fonts or
 * separators clamps the current value and redraws the whole scale, while a change to the current
 * value only resizes the indicator. Drawing needs the grids and rectangle that OnApplyTemplate
 * looks up from the control template, and OnApplyTemplate also does the first draw. All geometry
 * uses fixed pixel coordinates rather than the control's measured size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VerticalBargraphControl {
    /// <summary>
    /// The control template should supply these named parts. OnApplyTemplate fetches each one by
    /// name with an "as" cast, so a part that is missing or has the wrong type leaves its field
    /// null.
    /// </summary>
    [TemplatePart(Name = "scaleGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "bargraphIndicator", Type = typeof(Rectangle))]
    [TemplatePart(Name = "valueGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "LayoutRoot", Type = typeof(Grid))]
    [TemplatePart(Name = "separatorGrid", Type = typeof(Grid))]
    public class VerticalBargraphControl : Control {

        /// <summary>
        /// References to template parts. They stay null until OnApplyTemplate runs. DrawScale
        /// clears and refills the three grids on every redraw, and AnimateIndicator sets only the
        /// rectangle's height.
        /// </summary>
        Grid rootGrid;
        Grid scaleGrid;
        Grid valueGrid;
        Grid separatorGrid;
        Rectangle bargraphIndicator;

        /// <summary>
        /// All of these are registered in the static constructor. CurrentValue gets its own change
        /// callback, and every other property shares OnImportantPropertyChanged, so any change to
        /// them triggers a full redraw.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty;
        public static readonly DependencyProperty MaxValueProperty;
        public static readonly DependencyProperty MinValueProperty;
        public static readonly DependencyProperty MajorTicksCountProperty;
        public static readonly DependencyProperty MinorTicksCountProperty;
        public static readonly DependencyProperty MajorTickColorProperty;
        public static readonly DependencyProperty MinorTickColorProperty;

        public static readonly DependencyProperty ElementBackgroundBrushProperty;
        public static readonly DependencyProperty ElementBorderBrushProperty;
        public static readonly DependencyProperty ElementGlasReflectionProperty;
        public static readonly DependencyProperty ScaleFontSizeProperty;
        public static readonly DependencyProperty ScaleFontColorProperty;
        public static readonly DependencyProperty ElementFontFamilyProperty;
        public static readonly DependencyProperty IndicatorBrushProperty;

        public static readonly DependencyProperty BargraphSeparationProperty;
        public static readonly DependencyProperty BargraphSeparationColorProperty;


        /// <summary>
        /// XAML and bindings call SetValue directly and skip these wrappers, so any logic tied to a
        /// change must live in the registered callbacks, not in these setters.
        /// </summary>
        public double CurrentValue
        {
            set { SetValue(CurrentValueProperty, value); }
            get { return (double)GetValue(CurrentValueProperty); }
        }

        public double MaxValue
        {
            set { SetValue(MaxValueProperty, value); }
            get { return (double)GetValue(MaxValueProperty); }
        }

        public double MinValue
        {
            set { SetValue(MinValueProperty, value); }
            get { return (double)GetValue(MinValueProperty); }
        }

        public Brush ElementBackgroundBrush
        {
            set { SetValue(ElementBackgroundBrushProperty, value); }
            get { return (Brush)GetValue(ElementBackgroundBrushProperty); }
        }

        public double MajorTicksCount
        {
            set { SetValue(MajorTicksCountProperty, value); }
            get { return (double)GetValue(MajorTicksCountProperty); }
        }

        public double MinorTicksCount
        {
            set { SetValue(MinorTicksCountProperty, value); }
            get { return (double)GetValue(MinorTicksCountProperty); }
        }

        public Color MajorTickColor
        {
            set { SetValue(MajorTickColorProperty, value); }
            get { return (Color)GetValue(MajorTickColorProperty); }
        }

        public Color MinorTickColor
        {
            set { SetValue(MinorTickColorProperty, value); }
            get { return (Color)GetValue(MinorTickColorProperty); }
        }

        public Brush ElementBorderBrush
        {
            set { SetValue(ElementBorderBrushProperty, value); }
            get { return (Brush)GetValue(ElementBorderBrushProperty); }
        }

        public Visibility ElementGlasReflection
        {
            set { SetValue(ElementGlasReflectionProperty, value); }
            get { return (Visibility)GetValue(ElementGlasReflectionProperty); }
        }

        public double ScaleFontSize
        {
            set { SetValue(ScaleFontSizeProperty, value); }
            get { return (double)GetValue(ScaleFontSizeProperty); }
        }

        public Color ScaleFontColor
        {
            set { SetValue(ScaleFontColorProperty, value); }
            get { return (Color)GetValue(ScaleFontColorProperty); }
        }

        public FontFamily ElementFontFamily
        {
            set { SetValue(ElementFontFamilyProperty, value); }
            get { return (FontFamily)GetValue(ElementFontFamilyProperty); }
        }

        public Brush IndicatorBrush {
            set { SetValue(IndicatorBrushProperty, value); }
            get { return (Brush)GetValue(IndicatorBrushProperty); }
        }

        /// <summary>
        /// The number of horizontal divider lines drawn across the bar. Because the property is
        /// registered as short with no default, it starts at 0 and no dividers are drawn.
        /// </summary>
        public short BargraphSeparation {
            set { SetValue(BargraphSeparationProperty, value); }
            get { return (short)GetValue(BargraphSeparationProperty); }
        }

        public Color BargraphSeparationColor {
            set { SetValue(BargraphSeparationColorProperty, value); }
            get { return (Color)GetValue(BargraphSeparationColorProperty); }
        }
    

        /// <summary>
        /// None of the registrations supplies a default value, so the doubles start at 0 and the
        /// brushes and font family start at null until a style or the caller sets them.
        /// </summary>
        static VerticalBargraphControl() {
            CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(double),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnCurrentValuePropertyChanged));

            MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            MinValueProperty = DependencyProperty.Register("MinValue", typeof(double),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            MajorTicksCountProperty = DependencyProperty.Register("MajorTicksCount", typeof(double),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            MinorTicksCountProperty = DependencyProperty.Register("MinorTicksCount", typeof(double),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            MajorTickColorProperty = DependencyProperty.Register("MajorTickColor", typeof(Color),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            MinorTickColorProperty = DependencyProperty.Register("MinorTickColor", typeof(Color),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            ElementBackgroundBrushProperty = DependencyProperty.Register("ElementBackgroundBrush", typeof(Brush),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            ElementBorderBrushProperty = DependencyProperty.Register("ElementBorderBrush", typeof(Brush),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            ElementGlasReflectionProperty = DependencyProperty.Register("ElementGlasReflection", typeof(Visibility),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            ScaleFontSizeProperty = DependencyProperty.Register("ScaleFontSize", typeof(double),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            ScaleFontColorProperty = DependencyProperty.Register("ScaleFontColor", typeof(Color),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            ElementFontFamilyProperty = DependencyProperty.Register("ElementFontFamily", typeof(FontFamily),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            IndicatorBrushProperty = DependencyProperty.Register("IndicatorBrush", typeof(Brush),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            BargraphSeparationProperty = DependencyProperty.Register("BargraphSeparation", typeof(short),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            BargraphSeparationColorProperty = DependencyProperty.Register("BargraphSeparationColor", typeof(Color),
                typeof(VerticalBargraphControl), new PropertyMetadata(OnImportantPropertyChanged));

            // Makes WPF look up the theme default style keyed by this type, which is where the
            // template with the named parts comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalBargraphControl),
                new FrameworkPropertyMetadata(typeof(VerticalBargraphControl)));


        }

        /// <summary>
        /// These callbacks are registered only on this type, so d is this control or a subclass of
        /// it.
        /// </summary>
        private static void OnImportantPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            VerticalBargraphControl bargraph = d as VerticalBargraphControl;
            bargraph.OnImportantChanged(e);
        }

        private static void OnCurrentValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            VerticalBargraphControl bargraph = d as VerticalBargraphControl;
            bargraph.OnCurrentValueChanged(e);
        }

        /// <summary>
        /// Clamps CurrentValue into [MinValue, MaxValue] before redrawing. Assigning CurrentValue
        /// here re-enters OnCurrentValueChanged, which resizes the indicator once; the
        /// AnimateIndicator call below then resizes it again against the new range.
        /// </summary>
        public virtual void OnImportantChanged(DependencyPropertyChangedEventArgs e) {



            if (CurrentValue > MaxValue) {
                CurrentValue = MaxValue;
            } else if (CurrentValue < MinValue) {
                CurrentValue = MinValue;
            }


            // If the template parts have not been found yet, the drawing calls throw and the
            // exception is discarded here. OnApplyTemplate draws again once the parts exist.
            try {
                DrawScale();
                AnimateIndicator();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// The upper bound is checked first. The lower bound is applied only while MinValue &lt;=
        /// MaxValue, so with an inverted range only the MaxValue cap takes effect here.
        /// </summary>
        public virtual void OnCurrentValueChanged(DependencyPropertyChangedEventArgs e) {
            if (CurrentValue > MaxValue) {
                CurrentValue = MaxValue;
            } else if (CurrentValue < MinValue && MinValue <= MaxValue) {
                CurrentValue = MinValue;
            }

            try {
                AnimateIndicator();
            } catch (Exception) {

            }


        }

        public bool IsWPFControl()
        {
            return true;
        }

        /// <summary>
        /// Looks up the template parts and does the first full draw. Every redraw triggered later
        /// by a property change depends on the fields set here.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            rootGrid = this.GetTemplateChild("LayoutRoot") as Grid;
            scaleGrid = this.GetTemplateChild("scaleGrid") as Grid;
            valueGrid = this.GetTemplateChild("valueGrid") as Grid;
            separatorGrid = this.GetTemplateChild("separatorGrid") as Grid;
            bargraphIndicator = this.GetTemplateChild("bargraphIndicator") as Rectangle;

           
            try
            {
                DrawScale();
                AnimateIndicator();
            } catch(Exception)
            {

            }
        }

        /// <summary>
        /// Rebuilds the scale from scratch. Each grid is emptied first, so calling this repeatedly
        /// does not stack duplicate ticks or labels.
        /// </summary>
        void DrawScale() {

            if (!IsInitialized) {
                return;
            }


            scaleGrid.Children.Clear();
            valueGrid.Children.Clear();
            separatorGrid.Children.Clear();

            // Value distance between two major ticks. For example, MinValue 0, MaxValue 100 and
            // MajorTicksCount 5 give 20. If MajorTicksCount is 0, double division gives infinity
            // or NaN instead of throwing.
            double majorStep = (MaxValue - MinValue) / MajorTicksCount;

            const double topMargin = 20.0;

            double availableHeight = 339.0;
            double bargraphAvailableHeight = 341.423;

            #region major ticks

            // Pixel distance between major ticks. With 5 ticks it is 339 / 5 = 67.8, so tick i
            // sits at Y = 19 + i * 67.8.
            double majorStepHeight = availableHeight / MajorTicksCount;
            double maxValue = MaxValue;
            // Rounding the step to 5 decimals limits floating-point drift in the labels computed
            // from i * majorStep.
            majorStep = Math.Round(majorStep, 5);


            scaleGrid.HorizontalAlignment = HorizontalAlignment.Left;
            scaleGrid.VerticalAlignment = VerticalAlignment.Top;
            valueGrid.HorizontalAlignment = HorizontalAlignment.Left;
            valueGrid.VerticalAlignment = VerticalAlignment.Top;
            separatorGrid.HorizontalAlignment = HorizontalAlignment.Left;
            separatorGrid.VerticalAlignment = VerticalAlignment.Top;

            // The loop runs MajorTicksCount + 1 times, so both ends of the range get a tick.
            // Labels count down from MaxValue at the top to MinValue at the bottom.
            for (double i = 0; i <= MajorTicksCount; i++) {
                Rectangle tickPartRec = new Rectangle();
                tickPartRec.Height = 2.660;
                tickPartRec.Width = 23;
                tickPartRec.Fill = new SolidColorBrush(MajorTickColor);

                TransformGroup tickTransform = new TransformGroup();
                // The tick is pushed 1 pixel above topMargin, and the same Y is reused for its
                // label and its minor ticks.
                TranslateTransform vTransform = new TranslateTransform {X = 48, Y = topMargin - 1 + i * majorStepHeight};


                Border valueBrd = new Border();
                valueBrd.Height = 30;
                valueBrd.BorderBrush = new SolidColorBrush(Colors.Red);
                // Labels are rounded to whole numbers with Math.Round's default to-even rule. For
                // example, range 0 to 10 with 4 major ticks gives 10, 7.5→8, 5, 2.5→2 and 0.
                TextBlock valueTxtB = new TextBlock {
                    FontFamily = ElementFontFamily,
                    Width = 50,
                    Foreground = new SolidColorBrush(ScaleFontColor),
                    TextAlignment = TextAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Center,
                    FontWeight = FontWeights.Bold,
                    FontSize = ScaleFontSize,
                    Text = Math.Round(maxValue - (i * majorStep), 0).ToString()
                };

              
                valueBrd.Child = valueTxtB;

              

                tickTransform.Children.Add(vTransform);
                tickPartRec.RenderTransform = tickTransform;

                // The label's border is 30 high, so shifting it up by half its height centers the
                // text on the tick's Y.
                valueBrd.RenderTransform =
                    new TranslateTransform(-5, vTransform.Y - (valueBrd.Height / 2));


                scaleGrid.Children.Add(tickPartRec);
                valueGrid.Children.Add(valueBrd);
                // Pixel spacing of minor ticks inside one major interval. With 67.8 and
                // MinorTicksCount 4 it is 16.95. j runs from 1 to MinorTicksCount, so the last
                // minor tick lands on the next major tick's position.
                double minorStep = majorStepHeight / MinorTicksCount;
                for (double j = 1; j <= MinorTicksCount; j++) {

                    // The bottom major tick has no interval below it, so no minor ticks are drawn
                    // after it.
                    if (MajorTicksCount == i) {
                        continue;
                    }

                    Rectangle minorTickPartRec = new Rectangle();
                    minorTickPartRec.Height = 1;
                    minorTickPartRec.Width = 13;
                    minorTickPartRec.Fill = new SolidColorBrush(MinorTickColor);

                    TranslateTransform vMinorTransform = new TranslateTransform(54, vTransform.Y + (minorStep * j));

                    minorTickPartRec.RenderTransform = vMinorTransform;


                    scaleGrid.Children.Add(minorTickPartRec);

                }
            }

            #endregion

            // A vertical line beside the ticks, drawn in the major tick color. It starts at the
            // same Y as the top major tick.
            Line separatorLine = new Line {
                Stroke = new SolidColorBrush(MajorTickColor),
                StrokeThickness = 1.31,
                X1 = 71.62,
                Y1 = topMargin - 1,
                X2 = 71.62,
                Y2 = 360.65
            };


            separatorGrid.Children.Add(separatorLine);


            // Splits the bar height into BargraphSeparation + 1 equal parts and draws a line at
            // each inner boundary. For example, 3 gives subHeight 341.423 / 4 ≈ 85.36, with lines
            // at about 104.4, 189.7 and 275.1.
            for (short i = 1; i <= BargraphSeparation; i++) {

                double subHeight = bargraphAvailableHeight / (BargraphSeparation + 1);

                Line bargraphSeparatorLine = new Line {
                    Stroke = new SolidColorBrush(BargraphSeparationColor),
                    StrokeThickness = 2.666,
                    X1 = 76.2,
                    Y1 = topMargin - 1 + i * subHeight,
                    X2 = 224.2,
                    Y2 = topMargin - 1 + i * subHeight
                };

                separatorGrid.Children.Add(bargraphSeparatorLine);
            }


        }

        /// <summary>
        /// Scales the fixed bar height by the value's fraction of the range. For example,
        /// CurrentValue 25 in the range 0 to 100 gives 341.423 * 0.25 ≈ 85.36. When MaxValue equals
        /// MinValue the division yields NaN or infinity, and WPF rejects those as Height values by
        /// throwing, which the callers catch.
        /// </summary>
        void AnimateIndicator() {
            bargraphIndicator.Height = 341.423 * (CurrentValue - MinValue) / (MaxValue - MinValue);
        }

    }

}
