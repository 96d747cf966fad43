// Stand-in for Telerik UI for WinForms core (Telerik.WinControls): RadControl, RadElement and the element tree, on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum ElementVisibility { Visible, Hidden, Collapsed }

    /// <summary>A visual part of a control; setting a property raises Changed so the owner can show it.</summary>
    public partial class RadElement
    {
        ElementVisibility visibility; Size minSize; Padding padding;
        public event EventHandler Changed;
        public ElementVisibility Visibility { get => visibility; set { visibility = value; OnChanged(); } }
        public Size MinSize { get => minSize; set { minSize = value; OnChanged(); } }
        public Padding Padding { get => padding; set { padding = value; OnChanged(); } }
        public bool IsVisible => visibility == ElementVisibility.Visible;
        protected virtual void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The root element of a control; its MinSize is the control's minimum size.</summary>
    public partial class RootRadElement : RadElement
    {
        readonly Control owner;
        public RootRadElement(Control owner) { this.owner = owner; }
        public bool ApplyShapeToControl { get; set; }
        protected override void OnChanged()
        {
            owner.MinimumSize = MinSize;
            base.OnChanged();
        }
    }

    /// <summary>Finds the element of a control under a client point.</summary>
    public partial class ComponentElementTree
    {
        readonly RadControl control;
        public ComponentElementTree(RadControl control) { this.control = control; }
        public RadElement GetElementAtPoint(Point point) => control.ElementAt(point);
    }

    /// <summary>A control with a root element and a theme name.</summary>
    public partial class RadControl : Control, ISupportInitialize
    {
        public static bool EnableSvgImages { get; set; } = true;
        RootRadElement root; ComponentElementTree tree;
        public RootRadElement RootElement => root ?? (root = new RootRadElement(this));
        public ComponentElementTree ElementTree => tree ?? (tree = new ComponentElementTree(this));
        public string ThemeName { get; set; }
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
        /// <summary>The element under a client point; the root when no part is hit.</summary>
        protected internal virtual RadElement ElementAt(Point point) => RootElement;
    }
}
