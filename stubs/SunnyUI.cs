// 替身：Sunny.UI 控件库（此处无法获取）。只含本项目调用的成员：
// UIForm 的处理中窗口与提示窗口，UISymbolButton 的图标属性，UILabel。
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIForm : Form
    {
        Form process_form;

        public Color RectColor { get; set; }

        public Rectangle ZoomScaleRect { get; set; }

        /// <summary>
        /// 显示非模态的“处理中”窗口
        /// </summary>
        public void ShowProcessForm(int size)
        {
            HideProcessForm();
            process_form = new_popup("处理中", size, size / 2);
            process_form.Show(this);
            Application.DoEvents();
        }

        /// <summary>
        /// 关闭“处理中”窗口，未显示时不做任何事
        /// </summary>
        public void HideProcessForm()
        {
            if (process_form != null)
            {
                process_form.Close();
                process_form = null;
            }
        }

        public void ShowErrorTip(string text)
        {
            show_tip(text, Color.Firebrick);
        }

        public void ShowInfoTip(string text)
        {
            show_tip(text, Color.SeaGreen);
        }

        /// <summary>
        /// 非模态提示窗口，几秒后自行关闭
        /// </summary>
        void show_tip(string text, Color color)
        {
            Form tip = new_popup(text, 240, 60);
            tip.BackColor = color;
            Timer timer = new Timer();
            timer.Interval = 3000;
            timer.Tick += (s, e) => { timer.Dispose(); tip.Close(); };
            timer.Start();
            tip.Show(this);
        }

        static Form new_popup(string text, int width, int height)
        {
            Form popup = new Form();
            popup.Text = text;
            popup.FormBorderStyle = FormBorderStyle.None;
            popup.StartPosition = FormStartPosition.CenterParent;
            popup.ShowInTaskbar = false;
            popup.Size = new Size(width, height);
            Label label = new Label();
            label.Text = text;
            label.Dock = DockStyle.Fill;
            label.ForeColor = Color.White;
            label.TextAlign = ContentAlignment.MiddleCenter;
            popup.Controls.Add(label);
            return popup;
        }
    }

    public class UISymbolButton : Button
    {
        /// <summary>
        /// Symbol, SymbolOffset and SymbolSize are only stored and no icon is drawn, whereas
        /// SunnyUI draws the chosen symbol on the button.
        /// </summary>
        public int Symbol { get; set; }

        public Point SymbolOffset { get; set; }

        public int SymbolSize { get; set; }

        public Font TipsFont { get; set; }
    }

    public class UILabel : Label
    {
    }
}
