/*
 * Shows the bargraph control in a window with a 0 to 200 range, four major and five minor ticks,
 * and a slider docked below it whose value is bound to the bargraph's CurrentValue, so dragging
 * the slider changes the displayed value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VerticalBargraphControl {
    static class Program {

        [STAThread]
        static void Main() {
            VerticalBargraphControl bargraph = new VerticalBargraphControl {
                MinValue = 0,
                MaxValue = 200,
                MajorTicksCount = 4,
                MinorTicksCount = 5,
                BargraphSeparation = 3,
                CurrentValue = 120
            };

            // The slider's range matches the bargraph's MinValue and MaxValue, so the full slider
            // travel covers the whole scale.
            Slider slider = new Slider { Minimum = 0, Maximum = 200, Margin = new Thickness(10) };
            // Source is set explicitly because no DataContext is assigned anywhere.
            slider.SetBinding(Slider.ValueProperty, new Binding("CurrentValue") { Source = bargraph });

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(slider, Dock.Bottom);
            panel.Children.Add(slider);
            // Added last, the bargraph fills the space the bottom-docked slider leaves.
            panel.Children.Add(bargraph);

            new Application().Run(new Window {
                Title = "Vertical bargraph",
                Width = 300,
                Height = 500,
                Content = panel
            });
        }
    }
}
