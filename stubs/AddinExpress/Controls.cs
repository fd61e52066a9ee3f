// Stand-in for Add-in Express (assembly AddinExpress.MSO.2005, namespace AddinExpress.MSO): the ribbon
// (tab, group, box, button) and the command bar controls (bar, main menu, popup, button) that the add-in
// module declares. The host walks the module's ribbon tabs down their Controls and calls a button's
// PerformClick when the user clicks it; GetPressed gives the state a toggle button shows.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);

    public enum ADXRibbons
    {
        rbWord = 1
    }

    public enum ADXRibbonXControlSize
    {
        rbxcsRegular,
        rbxcsLarge
    }

    public enum ADXRibbonXBoxStyle
    {
        rbxbsVertical,
        rbxbsHorizontal
    }

    public enum ADXRibbonControlPropertyType
    {
        ribCPressed
    }

    public enum ADXMsoButtonStyle
    {
        ADXmsoButtonIconAndCaption
    }

    /// <summary>Office asks for a property of a ribbon control; handlers may replace Value.</summary>
    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType propertyType, object value)
        {
            PropertyType = propertyType;
            Value = value;
        }

        public ADXRibbonControlPropertyType PropertyType { get; }
        public object Value { get; set; }
    }

    /// <summary>A ribbon tab, group, box or button; containers hold their children in Controls.</summary>
    public abstract class ADXRibbonControl : Component, IRibbonControl
    {
        protected ADXRibbonControl()
        {
        }

        protected ADXRibbonControl(IContainer container)
        {
            container.Add(this);
        }

        public string Id { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public Collection<ADXRibbonControl> Controls { get; } = new Collection<ADXRibbonControl>();
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab() { }
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup() { }
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public class ADXRibbonBox : ADXRibbonControl
    {
        public ADXRibbonBox() { }
        public ADXRibbonBox(IContainer container) : base(container) { }

        public ADXRibbonXBoxStyle BoxStyle { get; set; } = ADXRibbonXBoxStyle.rbxbsHorizontal; // Office's default box style
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }

        /// <summary>The button's image as the add-in's resources hold it: an image file's bytes (PNG, BMP...) or an Image.</summary>
        public object Glyph { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public bool ToggleButton { get; set; }
        public bool Pressed { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;
        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        /// <summary>For the host: whether a toggle button shows pressed, as PropertyChanging handlers decide.</summary>
        public bool GetPressed()
        {
            var e = new ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType.ribCPressed, Pressed);
            ADXAddinModule.Guard(() => PropertyChanging?.Invoke(this, e));
            return e.Value is bool pressed ? pressed : Pressed;
        }

        /// <summary>For the host: the user clicked the button (a toggle button flips its pressed state).</summary>
        public void PerformClick()
        {
            if (ToggleButton)
            {
                Pressed = !GetPressed();
            }
            ADXAddinModule.Guard(() => OnClick?.Invoke(this, this, ToggleButton && Pressed));
        }
    }

    /// <summary>A command bar button or popup (Office's menus and toolbars before the ribbon).</summary>
    public abstract class ADXCommandBarControl : Component
    {
        protected ADXCommandBarControl()
        {
        }

        protected ADXCommandBarControl(IContainer container)
        {
            container.Add(this);
        }

        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; } = true;
        public int UpdateCounter { get; set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton() { }
        public ADXCommandBarButton(IContainer container) : base(container) { }

        public string TooltipText { get; set; }
        /// <summary>Index of the button's image in ImageList.</summary>
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }

        public event ADXClick_EventHandler Click;

        /// <summary>For the host: the user clicked the button.</summary>
        public void PerformClick()
        {
            ADXAddinModule.Guard(() => Click?.Invoke(this));
        }
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup() { }
        public ADXCommandBarPopup(IContainer container) : base(container) { }

        public Collection<ADXCommandBarControl> Controls { get; } = new Collection<ADXCommandBarControl>();
    }

    public class ADXCommandBar : Component
    {
        public ADXCommandBar() { }

        public ADXCommandBar(IContainer container)
        {
            container.Add(this);
        }

        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public int UpdateCounter { get; set; }
        public Collection<ADXCommandBarControl> Controls { get; } = new Collection<ADXCommandBarControl>();
    }

    /// <summary>The host's main menu bar.</summary>
    public class ADXMainMenu : ADXCommandBar
    {
        public ADXMainMenu() { }
        public ADXMainMenu(IContainer container) : base(container) { }

        public ADXOfficeHostApp SupportedApp { get; set; }
    }
}
