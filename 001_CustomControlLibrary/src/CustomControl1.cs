/*
 * Registers a default style key so the control takes its look from the theme style keyed by its
 * own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControlLibrary
{
    public class CustomControl1 : Control
    {
        static CustomControl1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}
