namespace Obsalin {
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Sunny.UI;

	public partial class FrmMakinaturkiyeComSetting {

		private void InitializeComponent()
		{
			this.components = new Container();
			Tab1 = new UITabControl();
			TabOptions = new TabPage();
			TabFilters = new TabPage();
			LblLogin = new UILabel();
			LblUsername = new UILabel();
			Username = new UITextBox();
			LblPassword = new UILabel();
			Password = new UITextBox();
			LblInterval = new UILabel();
			LblIntervalList = new UILabel();
			IntervalListMin = new UITextBox();
			uiLabel11 = new UILabel();
			IntervalListMax = new UITextBox();
			LblSecond1 = new UILabel();
			LblIntervalNextPage = new UILabel();
			IntervalNextPageMin = new UITextBox();
			uiLabel7 = new UILabel();
			IntervalNextPageMax = new UITextBox();
			LblSecond2 = new UILabel();
			LblIntervalDetail = new UILabel();
			IntervalDetailMin = new UITextBox();
			uiLabel1 = new UILabel();
			IntervalDetailMax = new UITextBox();
			LblSecond3 = new UILabel();
			BtnReset = new UISymbolButton();
			LblOptions = new UILabel();
			IsSaveOnlyHasPhone = new UICheckBox();
			LblPhoneFormat = new UILabel();
			PhoneFormat = new UIComboBox();
			LblFilterPhoneInitial = new UILabel();
			FilterPhoneInitial = new UITextBox();
			FilterPhoneInitialInfo = new UILabel();
			LblFilterUrls = new UILabel();
			FilterUrls = new UITextBox();
			Tab1.SuspendLayout();
			TabOptions.SuspendLayout();
			TabFilters.SuspendLayout();
			SuspendLayout();

			Tab1.Controls.Add(TabOptions);
			Tab1.Controls.Add(TabFilters);
			Tab1.Dock = DockStyle.Fill;
			Tab1.ItemSize = new Size(150, 32);
			Tab1.Name = "Tab1";
			Tab1.SizeMode = TabSizeMode.Fixed;
			Tab1.Style = UIStyle.Colorful;

			TabOptions.Controls.AddRange(new Control[] { LblLogin, LblUsername, Username, LblPassword, Password, LblInterval, LblIntervalList, IntervalListMin, uiLabel11, IntervalListMax, LblSecond1, LblIntervalNextPage, IntervalNextPageMin, uiLabel7, IntervalNextPageMax, LblSecond2, LblIntervalDetail, IntervalDetailMin, uiLabel1, IntervalDetailMax, LblSecond3, BtnReset });
			TabOptions.Name = "TabOptions";

			TabFilters.Controls.AddRange(new Control[] { LblOptions, IsSaveOnlyHasPhone, LblPhoneFormat, PhoneFormat, LblFilterPhoneInitial, FilterPhoneInitial, FilterPhoneInitialInfo, LblFilterUrls, FilterUrls });
			TabFilters.Name = "TabFilters";

			LblLogin.Location = new Point(15, 12);
			LblLogin.Name = "LblLogin";
			LblLogin.Size = new Size(120, 23);
			LblLogin.Style = UIStyle.Colorful;
			LblLogin.Text = "Login";
			LblLogin.TextAlign = ContentAlignment.MiddleLeft;

			LblUsername.Location = new Point(30, 42);
			LblUsername.Name = "LblUsername";
			LblUsername.Size = new Size(120, 23);
			LblUsername.Style = UIStyle.Colorful;
			LblUsername.Text = "Username";
			LblUsername.TextAlign = ContentAlignment.MiddleLeft;
			Username.Location = new Point(160, 40);
			Username.Name = "Username";
			Username.Size = new Size(220, 27);
			Username.Style = UIStyle.Colorful;

			LblPassword.Location = new Point(30, 74);
			LblPassword.Name = "LblPassword";
			LblPassword.Size = new Size(120, 23);
			LblPassword.Style = UIStyle.Colorful;
			LblPassword.Text = "Password";
			LblPassword.TextAlign = ContentAlignment.MiddleLeft;
			Password.Location = new Point(160, 72);
			Password.Name = "Password";
			Password.Size = new Size(220, 27);
			Password.Style = UIStyle.Colorful;
			Password.PasswordChar = '*';

			LblInterval.Location = new Point(15, 112);
			LblInterval.Name = "LblInterval";
			LblInterval.Size = new Size(120, 23);
			LblInterval.Style = UIStyle.Colorful;
			LblInterval.Text = "Interval";
			LblInterval.TextAlign = ContentAlignment.MiddleLeft;

			LblIntervalList.Location = new Point(30, 142);
			LblIntervalList.Name = "LblIntervalList";
			LblIntervalList.Size = new Size(120, 23);
			LblIntervalList.Style = UIStyle.Colorful;
			LblIntervalList.Text = "";
			LblIntervalList.TextAlign = ContentAlignment.MiddleLeft;
			IntervalListMin.Location = new Point(160, 140);
			IntervalListMin.Name = "IntervalListMin";
			IntervalListMin.Size = new Size(60, 27);
			IntervalListMin.Style = UIStyle.Colorful;
			IntervalListMin.Type = UITextBox.UIEditType.Integer;
			uiLabel11.Location = new Point(225, 142);
			uiLabel11.Name = "uiLabel11";
			uiLabel11.Size = new Size(20, 23);
			uiLabel11.Style = UIStyle.Colorful;
			uiLabel11.Text = "-";
			uiLabel11.TextAlign = ContentAlignment.MiddleLeft;
			IntervalListMax.Location = new Point(250, 140);
			IntervalListMax.Name = "IntervalListMax";
			IntervalListMax.Size = new Size(60, 27);
			IntervalListMax.Style = UIStyle.Colorful;
			IntervalListMax.Type = UITextBox.UIEditType.Integer;
			LblSecond1.Location = new Point(318, 142);
			LblSecond1.Name = "LblSecond1";
			LblSecond1.Size = new Size(80, 23);
			LblSecond1.Style = UIStyle.Colorful;
			LblSecond1.Text = "";
			LblSecond1.TextAlign = ContentAlignment.MiddleLeft;

			LblIntervalNextPage.Location = new Point(30, 174);
			LblIntervalNextPage.Name = "LblIntervalNextPage";
			LblIntervalNextPage.Size = new Size(120, 23);
			LblIntervalNextPage.Style = UIStyle.Colorful;
			LblIntervalNextPage.Text = "";
			LblIntervalNextPage.TextAlign = ContentAlignment.MiddleLeft;
			IntervalNextPageMin.Location = new Point(160, 172);
			IntervalNextPageMin.Name = "IntervalNextPageMin";
			IntervalNextPageMin.Size = new Size(60, 27);
			IntervalNextPageMin.Style = UIStyle.Colorful;
			IntervalNextPageMin.Type = UITextBox.UIEditType.Integer;
			uiLabel7.Location = new Point(225, 174);
			uiLabel7.Name = "uiLabel7";
			uiLabel7.Size = new Size(20, 23);
			uiLabel7.Style = UIStyle.Colorful;
			uiLabel7.Text = "-";
			uiLabel7.TextAlign = ContentAlignment.MiddleLeft;
			IntervalNextPageMax.Location = new Point(250, 172);
			IntervalNextPageMax.Name = "IntervalNextPageMax";
			IntervalNextPageMax.Size = new Size(60, 27);
			IntervalNextPageMax.Style = UIStyle.Colorful;
			IntervalNextPageMax.Type = UITextBox.UIEditType.Integer;
			LblSecond2.Location = new Point(318, 174);
			LblSecond2.Name = "LblSecond2";
			LblSecond2.Size = new Size(80, 23);
			LblSecond2.Style = UIStyle.Colorful;
			LblSecond2.Text = "";
			LblSecond2.TextAlign = ContentAlignment.MiddleLeft;

			LblIntervalDetail.Location = new Point(30, 206);
			LblIntervalDetail.Name = "LblIntervalDetail";
			LblIntervalDetail.Size = new Size(120, 23);
			LblIntervalDetail.Style = UIStyle.Colorful;
			LblIntervalDetail.Text = "";
			LblIntervalDetail.TextAlign = ContentAlignment.MiddleLeft;
			IntervalDetailMin.Location = new Point(160, 204);
			IntervalDetailMin.Name = "IntervalDetailMin";
			IntervalDetailMin.Size = new Size(60, 27);
			IntervalDetailMin.Style = UIStyle.Colorful;
			IntervalDetailMin.Type = UITextBox.UIEditType.Integer;
			uiLabel1.Location = new Point(225, 206);
			uiLabel1.Name = "uiLabel1";
			uiLabel1.Size = new Size(20, 23);
			uiLabel1.Style = UIStyle.Colorful;
			uiLabel1.Text = "-";
			uiLabel1.TextAlign = ContentAlignment.MiddleLeft;
			IntervalDetailMax.Location = new Point(250, 204);
			IntervalDetailMax.Name = "IntervalDetailMax";
			IntervalDetailMax.Size = new Size(60, 27);
			IntervalDetailMax.Style = UIStyle.Colorful;
			IntervalDetailMax.Type = UITextBox.UIEditType.Integer;
			LblSecond3.Location = new Point(318, 206);
			LblSecond3.Name = "LblSecond3";
			LblSecond3.Size = new Size(80, 23);
			LblSecond3.Style = UIStyle.Colorful;
			LblSecond3.Text = "";
			LblSecond3.TextAlign = ContentAlignment.MiddleLeft;

			BtnReset.Cursor = Cursors.Hand;
			BtnReset.Location = new Point(160, 245);
			BtnReset.Name = "BtnReset";
			BtnReset.Size = new Size(150, 33);
			BtnReset.Style = UIStyle.Colorful;
			BtnReset.Symbol = 61473;
			BtnReset.Click += new System.EventHandler(this.BtnReset_Click);

			LblOptions.Location = new Point(15, 12);
			LblOptions.Name = "LblOptions";
			LblOptions.Size = new Size(120, 23);
			LblOptions.Style = UIStyle.Colorful;
			LblOptions.Text = "Options";
			LblOptions.TextAlign = ContentAlignment.MiddleLeft;

			IsSaveOnlyHasPhone.Location = new Point(30, 40);
			IsSaveOnlyHasPhone.Name = "IsSaveOnlyHasPhone";
			IsSaveOnlyHasPhone.Size = new Size(350, 23);
			IsSaveOnlyHasPhone.Style = UIStyle.Colorful;
			IsSaveOnlyHasPhone.CheckedChanged += new System.EventHandler(this.IsSaveOnlyHasPhone_CheckedChanged);

			LblPhoneFormat.Location = new Point(30, 74);
			LblPhoneFormat.Name = "LblPhoneFormat";
			LblPhoneFormat.Size = new Size(120, 23);
			LblPhoneFormat.Style = UIStyle.Colorful;
			LblPhoneFormat.Text = "Phone format";
			LblPhoneFormat.TextAlign = ContentAlignment.MiddleLeft;
			PhoneFormat.DropDownStyle = UIDropDownStyle.DropDownList;
			PhoneFormat.Items.AddRange(new object[] { "+90 5XX XXX XX XX", "05XX XXX XX XX", "5XXXXXXXXX" });
			PhoneFormat.Location = new Point(160, 72);
			PhoneFormat.Name = "PhoneFormat";
			PhoneFormat.Size = new Size(220, 27);
			PhoneFormat.Style = UIStyle.Colorful;
			PhoneFormat.SelectedIndexChanged += new System.EventHandler(this.PhoneFormat_SelectedIndexChanged);

			LblFilterPhoneInitial.Location = new Point(30, 108);
			LblFilterPhoneInitial.Name = "LblFilterPhoneInitial";
			LblFilterPhoneInitial.Size = new Size(120, 23);
			LblFilterPhoneInitial.Style = UIStyle.Colorful;
			LblFilterPhoneInitial.Text = "Phone initial";
			LblFilterPhoneInitial.TextAlign = ContentAlignment.MiddleLeft;
			FilterPhoneInitial.Location = new Point(160, 106);
			FilterPhoneInitial.Name = "FilterPhoneInitial";
			FilterPhoneInitial.Size = new Size(220, 27);
			FilterPhoneInitial.Style = UIStyle.Colorful;
			FilterPhoneInitial.TextChanged += new System.EventHandler(this.FilterPhoneInitial_TextChanged);
			FilterPhoneInitialInfo.Location = new Point(160, 136);
			FilterPhoneInitialInfo.Name = "FilterPhoneInitialInfo";
			FilterPhoneInitialInfo.Size = new Size(380, 23);
			FilterPhoneInitialInfo.Style = UIStyle.Colorful;
			FilterPhoneInitialInfo.Text = "";
			FilterPhoneInitialInfo.TextAlign = ContentAlignment.MiddleLeft;

			LblFilterUrls.Location = new Point(15, 170);
			LblFilterUrls.Name = "LblFilterUrls";
			LblFilterUrls.Size = new Size(120, 23);
			LblFilterUrls.Style = UIStyle.Colorful;
			LblFilterUrls.Text = "Blocked URLs";
			LblFilterUrls.TextAlign = ContentAlignment.MiddleLeft;
			FilterUrls.Location = new Point(30, 196);
			FilterUrls.Name = "FilterUrls";
			FilterUrls.Size = new Size(510, 27);
			FilterUrls.Style = UIStyle.Colorful;
			FilterUrls.Multiline = true;
			FilterUrls.ScrollBars = ScrollBars.Vertical;
			FilterUrls.Height = 80;

			ClientSize = new Size(580, 380);
			Font = new Font("Microsoft Sans Serif", 10.5f);
			pnMain.Controls.Add(Tab1);
			Name = "FrmMakinaturkiyeComSetting";
			FormClosing += new FormClosingEventHandler(this.FrmMakinaturkiyeComSetting_FormClosing);
			Load += new System.EventHandler(this.FrmMakinaturkiyeComSetting_Load);

			Tab1.ResumeLayout(false);
			TabOptions.ResumeLayout(false);
			TabFilters.ResumeLayout(false);
			ResumeLayout(false);
		}
    }
}
