namespace Obsalin
{
    public partial class FrmMakinaturkiyeComSetting
    {
        private void InitializeComponent()
        {
        }
    }
}
