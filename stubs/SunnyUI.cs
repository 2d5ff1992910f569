// Stand-in for the Sunny.UI control library (not served here): each control derives from its
// nearest Windows Forms control, the designer's style properties are plain properties, and only the
// calls that the program makes are here.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public enum UIStyle { Custom, Colorful, Orange }
    public enum UIDropDownStyle { DropDown, DropDownList }

    public class UIPage : Form
    {
        public bool AllowShowTitle { get; set; }
        public int PageIndex { get; set; }
        public Color RectColor { get; set; }
        public bool ShowTitle { get; set; }
        public UIStyle Style { get; set; }
        public int Symbol { get; set; }

        /// <summary>
        /// The style argument is ignored and a standard Windows Forms Yes/No message box is shown,
        /// unlike Sunny.UI, which draws its own styled ask dialog; true means Yes was chosen.
        /// </summary>
        public bool ShowAskDialog(string title, string message, UIStyle style = UIStyle.Colorful) =>
            MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        public void ShowWarningDialog(string message, bool showMask = false) =>
            MessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>A dialog with OK and Cancel at its foot; IsOK tells which closed it.</summary>
    public class UIEditForm : Form
    {
        public readonly Panel pnMain = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

        public UIEditForm()
        {
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            btnOK.Click += (s, e) => { if (!Modal) Close(); };
            var pnBtm = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            pnBtm.Controls.Add(btnOK);
            pnBtm.Controls.Add(btnCancel);
            Controls.Add(pnMain);
            Controls.Add(pnBtm);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }

        public bool IsOK => DialogResult == DialogResult.OK;
        public bool ShowCancelButton { get => btnCancel.Visible; set => btnCancel.Visible = value; }
        public void Render() => pnMain.SendToBack();
    }

    public static class UIMessageDialog
    {
        /// <summary>Asks the message, then the title's question: 1001 for the message alone, 1002 for yes to both, 0 for cancel.</summary>
        public static int ShowMessageDialog(IWin32Window owner, string message, string title, bool showCancel, bool showMask, int symbol) =>
            MessageBox.Show(owner, message + Environment.NewLine + Environment.NewLine + title, "", MessageBoxButtons.YesNoCancel) switch
            {
                DialogResult.No => 1001,
                DialogResult.Yes => 1002,
                _ => 0
            };
    }

    public static class UIControlExtensions
    {
        public static void ShowContextMenuStrip(this Control control, ContextMenuStrip menu, int x, int y) => menu.Show(control, x, y);
    }

    public class BaseConfig<T> where T : BaseConfig<T>, new()
    {
        private static T current;
        public static T Current => current ??= new T();
    }

    public class UISplitContainer : SplitContainer
    {
        public enum UICollapsePanel { None, Panel1, Panel2 }
        public Color ArrowColor { get; set; }
        public UICollapsePanel CollapsePanel { get; set; }
        public UIStyle Style { get; set; }
        public string TagString { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UITabControl : TabControl
    {
        public Color FillColor { get; set; }
        public object Frame { get; set; }
        public string MainPage { get; set; }
        public UIStyle Style { get; set; }
        public Color TabSelectedForeColor { get; set; }
        public Color TabSelectedHighColor { get; set; }
        public Rectangle ZoomScaleRect { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, e.Bounds,
                e.Index == SelectedIndex ? TabSelectedForeColor : ForeColor);
            base.OnDrawItem(e);
        }
    }

    public class UIButton : Button
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color FillColor2 { get; set; }
        public Color FillHoverColor { get; set; }
        public Color FillPressColor { get; set; }
        public Color FillSelectedColor { get; set; }
        public Color RectColor { get; set; }
        public Color RectHoverColor { get; set; }
        public Color RectPressColor { get; set; }
        public Color RectSelectedColor { get; set; }
        public UIStyle Style { get; set; }
        public bool StyleCustomMode { get; set; }
        public Font TipsFont { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UISymbolButton : UIButton
    {
        public bool IsCircle { get; set; }
        public int Symbol { get; set; }
        public int SymbolSize { get; set; }
    }

    public class UILabel : Label
    {
        public UIStyle Style { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UICheckBox : CheckBox
    {
        public Color CheckBoxColor { get; set; }
        public UIStyle Style { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UITextBox : TextBox
    {
        public enum UIEditType { String, Integer }
        public Color ButtonFillColor { get; set; }
        public Color ButtonFillHoverColor { get; set; }
        public Color ButtonFillPressColor { get; set; }
        public Color ButtonRectColor { get; set; }
        public Color ButtonRectHoverColor { get; set; }
        public Color ButtonRectPressColor { get; set; }
        public Color FillColor2 { get; set; }
        public Color RectColor { get; set; }
        public Color ScrollBarColor { get; set; }
        public bool ShowText { get; set; }
        public UIStyle Style { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public UIEditType Type { get; set; }
        public string Watermark { get; set; }
        public Rectangle ZoomScaleRect { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = Type == UIEditType.Integer && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
            base.OnKeyPress(e);
        }
    }

    public class UIComboBox : ComboBox
    {
        public new UIDropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? UIDropDownStyle.DropDownList : UIDropDownStyle.DropDown;
            set => base.DropDownStyle = value == UIDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color FillColor2 { get; set; }
        public int FilterMaxCount { get; set; }
        public Color ItemHoverColor { get; set; }
        public Color ItemSelectBackColor { get; set; }
        public Color ItemSelectForeColor { get; set; }
        public Color RectColor { get; set; }
        public UIStyle Style { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public string Watermark { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    /// <summary>A combo box whose drop-down lists the text of its tree's nodes.</summary>
    public class UIComboTreeView : UIComboBox
    {
        private readonly TreeView tree = new TreeView();
        public TreeNodeCollection Nodes => tree.Nodes;
        public bool CheckBoxes { get => tree.CheckBoxes; set => tree.CheckBoxes = value; }

        /// <summary>
        /// Only the texts of the top-level nodes are put in, as plain items refilled on each
        /// drop-down, so child nodes and CheckBoxes never show; Sunny.UI instead drops down the
        /// tree itself.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            Items.Clear();
            foreach (TreeNode node in Nodes) Items.Add(node.Text);
            base.OnDropDown(e);
        }
    }

    public class UIProgressIndicator : Label
    {
        public UIStyle Style { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIProcessBar : ProgressBar
    {
        public Color FillColor { get; set; }
        public Color RectColor { get; set; }
        public new UIStyle Style { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIContextMenuStrip : ContextMenuStrip
    {
        public UIStyle Style { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIDivider : Label
    {
        public UIDivider() { BorderStyle = BorderStyle.Fixed3D; AutoSize = false; }
    }
}
