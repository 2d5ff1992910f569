/*
 * A settings dialog that edits the session's AppSettings for this site. The constructor snapshots
 * the settings through a JSON round trip, and Load fills the controls through SetCfg before it
 * sets SdhInit, which enables the phone-prefix preview. The phone format, the save-only-with-phone
 * box and the prefix text write into Session.Config as soon as they change. FormClosing then
 * copies every field back on OK, or puts the snapshot back on Cancel. The password is shown
 * decrypted and is encrypted again on save.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Z.ExtensionMethods;
using ST = Sunny.UI.BaseConfig<Obsalin.ScrapeTexts>;

namespace Obsalin
{
    public partial class FrmMakinaturkiyeComSetting : UIEditForm
    {
        /// <summary>
        /// The live session; several handlers write into its Config before the dialog closes, so
        /// changes are visible immediately.
        /// </summary>
        private AppSession Session;
        /// <summary>
        /// Stays false until Load has filled the controls, so change events raised by SetCfg during
        /// load do not rebuild the preview early.
        /// </summary>
        bool SdhInit = false;

        private IContainer components = null;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        /// <summary>
        /// Settings as they were when the dialog opened, used to undo every immediate write when
        /// the dialog is cancelled.
        /// </summary>
        private readonly AppSettings Original;

        public FrmMakinaturkiyeComSetting(AppSession session)
        {
            InitializeComponent();
            Session = session;
            // Serializing and then deserializing produces a separate object, so later edits to
            // Session.Config do not reach this snapshot.
            Original = Newtonsoft.Json.JsonConvert.DeserializeObject<AppSettings>(Newtonsoft.Json.JsonConvert.SerializeObject(session.Config));
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            // Adds the form to App.TranslateForms, then applies the current texts once.
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes at once rather than waiting for OK; Cancel undoes it by restoring Original.
            Session.Config.PhoneFormat = PhoneFormat.Text;

            if (SdhInit)
                SetFilterPhoneInitial();
        }


        private void FrmMakinaturkiyeComSetting_Load(object sender, EventArgs e)
        {
            // Controls must be filled before SdhInit is set; the preview is then built once,
            // explicitly.
            this.SetCfg(Session.Config);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Shows the defaults of a new AppSettings. They reach Session.Config only through the
            // change handlers this triggers and through OK on close.
            AppSettings cfg = new AppSettings();
            this.SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit)
                SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first, so an empty stored password leaves the box empty instead of keeping
            // text from an earlier fill, such as before Reset.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            this.PhoneFormat.SelectedIndex = this.PhoneFormat.FindStringExact(cfg.PhoneFormat);

            // The stored password is kept encrypted and decrypted here with the same key argument
            // that FormClosing uses to encrypt it.
            if (string.IsNullOrEmpty(cfg.Password) == false)
                this.Password.Text = cfg.Password.DecryptRSA(Module1.SERT("Ί῎ῘΈΏᾛᾙ῎ᾘῦῃῼΰῡᾛ῾Ῑῃῷῡ", 583999407));

            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        /// <summary>OK keeps what the dialog shows in the session's settings; Cancel keeps the settings as they were.</summary>
        private void FrmMakinaturkiyeComSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsOK)
            {
                Session.Config = Original;
                return;
            }
            // Writes into the live session object, so the immediate writes made by handlers are
            // kept alongside these.
            AppSettings cfg = Session.Config;
            cfg.Username = Username.Text;
            // An empty box is stored as an empty string rather than being encrypted.
            cfg.Password = string.IsNullOrEmpty(Password.Text) ? "" : Password.Text.EncryptRSA(Module1.SERT("Ί῎ῘΈΏᾛᾙ῎ᾘῦῃῼΰῡᾛ῾Ῑῃῷῡ", 583999407));
            cfg.PhoneFormat = PhoneFormat.Text;
            cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
            cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
            cfg.IntervalListMin = IntervalListMin.Text.ParseInt();
            cfg.IntervalListMax = IntervalListMax.Text.ParseInt();
            cfg.IntervalNextPageMin = IntervalNextPageMin.Text.ParseInt();
            cfg.IntervalNextPageMax = IntervalNextPageMax.Text.ParseInt();
            cfg.IntervalDetailMin = IntervalDetailMin.Text.ParseInt();
            cfg.IntervalDetailMax = IntervalDetailMax.Text.ParseInt();
            cfg.FilterUrls = FilterUrls.Text;
        }

        public void TranslateForm()
        {
            // The window title and the options tab share the same text.
            this.Text = ST.Current.Options;
            this.TabOptions.Text = ST.Current.Options;
            this.TabFilters.Text = ST.Current.Filters;
            this.LblLogin.Text = ST.Current.Login;
            this.LblUsername.Text = ST.Current.Username;
            this.LblPassword.Text = ST.Current.Password;
            this.LblOptions.Text = ST.Current.Options;
            this.IsSaveOnlyHasPhone.Text = ST.Current.IsSaveOnlyHasPhone;
            this.LblInterval.Text = ST.Current.Interval;
            this.LblIntervalList.Text = ST.Current.GetList;
            this.LblIntervalNextPage.Text = ST.Current.NextPage;
            this.LblIntervalDetail.Text = ST.Current.GetDetail;
            this.LblSecond1.Text = ST.Current.Seconds;
            this.LblSecond2.Text = ST.Current.Seconds;
            this.LblSecond3.Text = ST.Current.Seconds;
            this.LblFilterUrls.Text = ST.Current.FilterBlockedUrls;
            this.BtnReset.Text = ST.Current.ResetDefault;
        }

        /// <summary>
        /// Rebuilds the prefix preview label and stores the cleaned prefix text in the session.
        /// When both a phone format and prefixes are present, it takes the part of the format
        /// between two markers and builds one entry per piece of the split prefix text, each entry
        /// being that part, the piece and a fixed suffix. For example, three pieces yield three
        /// entries, joined with a separator.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            string info = Module1.SERT("", 1153723945);
            try
            {
                // Assigning Text can raise FilterPhoneInitial_TextChanged and re-enter this
                // method. After the first removal the string is gone, so a repeated pass changes
                // nothing further.
                this.FilterPhoneInitial.Text = this.FilterPhoneInitial.Text.Replace(Module1.SERT("ⶀ", 1436298663), "");
                Session.Config.FilterPhoneInitial = this.FilterPhoneInitial.Text;

                if (string.IsNullOrEmpty(this.PhoneFormat.Text) == false && string.IsNullOrEmpty(this.FilterPhoneInitial.Text) == false)
                {
                    // GetBetween extracts the part of the format string that lies between the two
                    // markers.
                    string clear = this.PhoneFormat.Text.GetBetween(Module1.SERT("\uE97C", 1185343828), Module1.SERT("⧨", 1490889153));

                    if (string.IsNullOrEmpty(this.FilterPhoneInitial.Text) == false)
                    {
                        // StringSplitOptions.None keeps empty pieces, so a trailing separator adds
                        // an entry with no prefix.
                        string[] initial = this.FilterPhoneInitial.Text.Split(Module1.SERT("닉", 1221702386), StringSplitOptions.None);
                        List<string> init = new List<string>();
                        foreach (string s in initial)
                        {
                            init.Add(clear + s + Module1.SERT("尐尐", 1863801960));
                        }

                        info = string.Join(Module1.SERT("\uEF7C\uEF70", 1977216848), init);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, info keeps its starting value and the label below is still
                // updated.
                App.Debug(Module1.SERT("", 1653896520) + ex.Message, Module1.SERT("貊貽貽負貽", 623283407));
            }

            // Always runs, whether or not a preview was built, and appends the translated label
            // text.
            this.FilterPhoneInitialInfo.Text = info + Module1.SERT("又叆", 689001446) + ST.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer created it, so it is disposed only
            // then.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
