namespace 格式帮
{
    partial class Ribbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        public Ribbon()
        {
            InitializeComponent();
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.tab1 = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.group1 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.CheckButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ClearButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ChangePasswordButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.group1);
            this.tab1.Label = "格式帮";
            this.tab1.Name = "tab1";
            // 
            // group1
            // 
            this.group1.Items.Add(this.CheckButton);
            this.group1.Items.Add(this.ClearButton);
            this.group1.Items.Add(this.ChangePasswordButton);
            this.group1.Label = "格式帮";
            this.group1.Name = "group1";
            // 
            // CheckButton
            // 
            this.CheckButton.Label = "格式检查";
            this.CheckButton.Name = "CheckButton";
            this.CheckButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CheckButton_Click);
            // 
            // ClearButton
            // 
            this.ClearButton.Label = "清除批注";
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClearButton_Click);
            // 
            // ChangePasswordButton
            // 
            this.ChangePasswordButton.Label = "修改密码";
            this.ChangePasswordButton.Name = "ChangePasswordButton";
            this.ChangePasswordButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ChangePasswordButton_Click);
            // 
            // Ribbon
            // 
            this.Tabs.Add(this.tab1);
        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tab1;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton CheckButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ClearButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ChangePasswordButton;
    }
}
