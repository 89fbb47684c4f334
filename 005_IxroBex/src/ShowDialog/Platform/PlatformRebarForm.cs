/*
 * Hosts five rebar-parameter pages as borderless child forms inside one panel of a dialog, with a
 * list box that switches between them. InitPanel builds all five pages on Load and selects the top
 * page. Each selection change passes through CheckCurrentFormData, which validates the page being
 * left, before ShowSelectedForm hides every page and shows the chosen one. m_EPreCatagory records
 * the page on show and is shared by these three methods. OK validates the page on show, has every
 * page write its parameters, saves the configuration and closes the dialog.
 */
using IxroBex.CommonClasses;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace IxroBex.ShowDialog.Platform
{
    public partial class PlatformRebarForm : Form
    {
        /// <summary>
        /// All five page fields stay null until InitPanel runs on Load, so the Get methods below
        /// only work after the form has loaded.
        /// </summary>
        private PlatformLoopRebarForm LoopForm = null;
        private PlatformTopOrBotRebarForm TopForm = null;
        private PlatformTopOrBotRebarForm BotForm = null;
        private PlatformMidRebarForm MidForm = null;
        private PlatformHookRebarForm HookForm = null;

        /// <summary>
        /// Page currently on show. The code casts between this enum and
        /// listBoxCategory.SelectedIndex, so each enum value must equal the position of its item in
        /// the list box.
        /// </summary>
        private EPaltformCatagory m_EPreCatagory;
        public PlatformRebarForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 环向数据
        /// </summary>
        public LoopRebarData GetLoopRebarData()
        {
            return LoopForm.GetLoopRebarData();
        }

        /// <summary>
        /// 上层数据
        /// </summary>
        public TopOrBotRebarData GetTopRebarData()
        {
            return TopForm.GetRebarData();
        }

        /// <summary>
        /// 下层数据
        /// </summary>
        public TopOrBotRebarData GetBotRebarData()
        {
            return BotForm.GetRebarData();
        }

        /// <summary>
        /// 中间层数据
        /// </summary>
        public MidRebarData GetMidRebarData()
        {
            return MidForm.GetMiddleRebarData();
        }

        /// <summary>
        /// 拉筋数据
        /// </summary>
        public HookRebarData GetHookRebarData()
        {
            return HookForm.GetHookRebarData();
        }

        /// <summary>
        /// Each page becomes a child control: TopLevel must be false before a Form can be added to
        /// another control's Controls. All five are shown here so each is created, and the
        /// selection at the end hides all but one.
        /// </summary>
        private void InitPanel()
        {
            // Empties the panel so that only the five pages below live in it.
            panelPlatform.Controls.Clear();

            TopForm = new PlatformTopOrBotRebarForm();
            // TopForm and BotForm share one form type, and this call tells each which layer it
            // edits.
            TopForm.SetPlatformFromType(EPlatformRebarType.E_TopRebar);
            TopForm.TopLevel = false;
            TopForm.FormBorderStyle = FormBorderStyle.None;
            TopForm.Dock = DockStyle.Fill;
            panelPlatform.Controls.Add(TopForm);
            TopForm.Show();

            MidForm = new PlatformMidRebarForm();
            MidForm.TopLevel = false;
            MidForm.FormBorderStyle = FormBorderStyle.None;
            MidForm.Dock = DockStyle.Fill;
            panelPlatform.Controls.Add(MidForm);
            MidForm.Show();

            BotForm = new PlatformTopOrBotRebarForm();
            BotForm.SetPlatformFromType(EPlatformRebarType.E_BotRebar);
            BotForm.TopLevel = false;
            BotForm.FormBorderStyle = FormBorderStyle.None;
            BotForm.Dock = DockStyle.Fill;
            panelPlatform.Controls.Add(BotForm);
            BotForm.Show();


            LoopForm = new PlatformLoopRebarForm();
            LoopForm.TopLevel = false;
            LoopForm.FormBorderStyle = FormBorderStyle.None;
            LoopForm.Dock = DockStyle.Fill;
            panelPlatform.Controls.Add(LoopForm);
            LoopForm.Show();

            HookForm = new PlatformHookRebarForm();
            HookForm.TopLevel = false;
            HookForm.FormBorderStyle = FormBorderStyle.None;
            HookForm.Dock = DockStyle.Fill;
            panelPlatform.Controls.Add(HookForm);
            HookForm.Show();

            // Set before SelectedIndex so that the event raised on the next line leaves no page
            // to check. That event then hides the other four pages, which are all shown above.
            m_EPreCatagory = EPaltformCatagory.ETopRebar;
            listBoxCategory.SelectedIndex = (int)EPaltformCatagory.ETopRebar;
        }


        /// <summary>
        /// On a failed check the dialog stays open on the invalid page. On success, each page
        /// writes its values before SaveUIConfigInfo persists them, and setting DialogResult closes
        /// the modal dialog, since buttonOK has no DialogResult of its own.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (CheckCurrentFormData())
            {
                LoopForm.ModifyLoopRebarXMLConfigParam();
                MidForm.ModifyMidRebarXMLConfigParam();
                HookForm.ModifyHookRebarXMLConfigParam();
                TopForm.ModifyTopOrBotRebarXMLConfigParam();
                BotForm.ModifyTopOrBotRebarXMLConfigParam();
                CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Example: with the middle page (index 1) on show, the user picks index 3. Since 1 ≠ 3,
        /// MidForm is checked. If that check fails, SelectedIndex is set back to 1, and the nested
        /// event finds 1 == 1 and reshows the middle page. The outer call then gets false and shows
        /// nothing.
        /// </summary>
        private void listBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returning to the page still on show (the restore below, or the first selection)
            // checks nothing.
            if ((int)m_EPreCatagory == listBoxCategory.SelectedIndex || CheckCurrentFormData())
            {
                ShowSelectedForm();
            }
        }

        /// <summary>
        /// Hides all five pages, then shows only the selected one. An index outside the five cases
        /// leaves every page hidden.
        /// </summary>
        private void ShowSelectedForm()
        {
            #region 暂时隐藏窗体
            LoopForm.Visible = false;
            TopForm.Visible = false;
            BotForm.Visible = false;
            MidForm.Visible = false;
            HookForm.Visible = false;
            #endregion

            EPaltformCatagory eSelectItem = (EPaltformCatagory)listBoxCategory.SelectedIndex;
            switch (eSelectItem)
            {
                case EPaltformCatagory.ETopRebar:
                    TopForm.Show();
                    break;
                case EPaltformCatagory.EMidRebar:
                    MidForm.Show();
                    break;
                case EPaltformCatagory.EBotRebar:
                    BotForm.Show();
                    break;
                case EPaltformCatagory.ELoopRebar:
                    LoopForm.Show();
                    break;
                case EPaltformCatagory.EHookRebar:
                    HookForm.Show();
                    break;
            }

            // Updated last, so the next selection change checks the page just shown.
            m_EPreCatagory = eSelectItem;
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        private bool CheckCurrentFormData()
        {
            // m_EPreCatagory holds the page being left (or, from OK, the page on show).
            if (m_EPreCatagory == EPaltformCatagory.ETopRebar)
            {
                if (!TopForm.CheckData())
                {
                    // Assigning SelectedIndex raises SelectedIndexChanged again. That nested call
                    // finds the page still in m_EPreCatagory and shows it without a check.
                    listBoxCategory.SelectedIndex = (int)EPaltformCatagory.ETopRebar;
                    return false;
                }
            }
            else if (m_EPreCatagory == EPaltformCatagory.EMidRebar)
            {
                if (!MidForm.CheckData())
                {
                    listBoxCategory.SelectedIndex = (int)EPaltformCatagory.EMidRebar;
                    return false;
                }
            }
            else if (m_EPreCatagory == EPaltformCatagory.EBotRebar)
            {
                if (!BotForm.CheckData())
                {
                    listBoxCategory.SelectedIndex = (int)EPaltformCatagory.EBotRebar;
                    return false;
                }
            }
            else if (m_EPreCatagory == EPaltformCatagory.ELoopRebar)
            {
                if (!LoopForm.CheckData())
                {
                    listBoxCategory.SelectedIndex = (int)EPaltformCatagory.ELoopRebar;
                    return false;
                }
            }
            else
            {
                // Reached for EHookRebar and for any other value, so the hook page is checked by
                // default.
                if (!HookForm.CheckData())
                {
                    listBoxCategory.SelectedIndex = (int)EPaltformCatagory.EHookRebar;
                    return false;
                }
            }
            // True only when the page named by m_EPreCatagory passes its own CheckData.
            return true;
        }

        private void PlatformRebarForm_Load(object sender, EventArgs e)
        {
            // Pages are built here rather than in the constructor, so the panel exists and the
            // list box can raise its first selection event.
            InitPanel();
        }

        /// <summary>
        /// The designer sets the list box to OwnerDrawVariable, so this handler paints every item:
        /// the state-aware background and focus rectangle first, then the item text in the state's
        /// fore colour within the item bounds.
        /// </summary>
        private void listBoxCategory_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Draw the background of the ListBox control for each item.
            e.DrawBackground();
            // Draw the current item text
            e.DrawFocusRectangle();
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(listBoxCategory.Items[e.Index].ToString(), e.Font, brush, e.Bounds);
            }
        }

        /// <summary>
        /// The page forms live in panelPlatform's Controls, so base.Dispose disposes them along
        /// with the panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
