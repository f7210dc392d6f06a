// Stands in for the Fluent ribbon library: buttons, menus, check box, combo box and label.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace Fluent
{
    /// <summary>
    /// Button whose header is its content.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public virtual object Header
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>
    /// Button that opens its items in a menu below it.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class DropDownButton : Button
    {
        private readonly ContextMenu menu = new ContextMenu { Placement = PlacementMode.Bottom };

        public DropDownButton()
        {
            menu.PlacementTarget = this;
        }

        public ItemCollection Items => menu.Items;

        protected void OpenDropDown()
        {
            menu.IsOpen = true;
        }

        protected override void OnClick()
        {
            OpenDropDown();
        }
    }

    /// <summary>
    /// The ribbon's File menu.
    /// </summary>
    public class ApplicationMenu : DropDownButton
    {
    }

    /// <summary>
    /// Button whose main part raises Click and whose arrow part opens its items.
    /// </summary>
    public class SplitButton : DropDownButton
    {
        private readonly ContentPresenter header = new ContentPresenter { VerticalAlignment = VerticalAlignment.Center };

        public SplitButton()
        {
            System.Windows.Controls.Button arrow = new System.Windows.Controls.Button { Content = "▼", FontSize = 8, Margin = new Thickness(4, 0, 0, 0) };
            arrow.Click += (sender, e) =>
            {
                OpenDropDown();
                e.Handled = true;
            };
            DockPanel.SetDock(arrow, Dock.Right);
            Content = new DockPanel { Children = { arrow, header } };
        }

        public override object Header
        {
            get { return header.Content; }
            set { header.Content = value; }
        }

        protected override void OnClick()
        {
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }

    /// <summary>
    /// Menu item of a ribbon menu.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }

    /// <summary>
    /// Check box whose header is its content.
    /// </summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public object Header
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>
    /// Combo box with its header on its left, drawn as an extra visual child beside the template.
    /// </summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        private readonly ContentPresenter header = new ContentPresenter
        {
            Margin = new Thickness(0, 0, 4, 0),
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false
        };

        public ComboBox()
        {
            AddVisualChild(header);
        }

        public object Header
        {
            get { return header.Content; }
            set { header.Content = value; }
        }

        protected override int VisualChildrenCount => base.VisualChildrenCount + 1;

        protected override Visual GetVisualChild(int index)
        {
            return index < base.VisualChildrenCount ? base.GetVisualChild(index) : header;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            header.Measure(constraint);
            Size box = base.MeasureOverride(new Size(Math.Max(0, constraint.Width - header.DesiredSize.Width), constraint.Height));
            return new Size(header.DesiredSize.Width + box.Width, Math.Max(header.DesiredSize.Height, box.Height));
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            double width = header.DesiredSize.Width;
            header.Arrange(new Rect(0, 0, width, arrangeBounds.Height));
            if (base.VisualChildrenCount > 0)
            {
                ((UIElement)base.GetVisualChild(0)).Arrange(new Rect(width, 0, Math.Max(0, arrangeBounds.Width - width), arrangeBounds.Height));
            }
            return arrangeBounds;
        }
    }

    /// <summary>
    /// Label of a ribbon group.
    /// </summary>
    public class TwoLineLabel : TextBlock
    {
    }
}
