/*
 * Shows the notice text passed to the constructor as a single paragraph in a rich text box, and
 * closes the window when the cancel button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZALVALIX.views
{
    /// <summary>
    /// PublicNoticeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PublicNoticeWindow : Window
    {
        public PublicNoticeWindow(string NoticeContent)
        {
            InitializeComponent();

            if (PublicNotice_TextBox != null)
            {
                LoadText(PublicNotice_TextBox, NoticeContent);
            }
        }


        public void LoadText(RichTextBox richTextBox, string txtContent)
        {
            // Removes any earlier content so that only this text is shown.
            richTextBox.Document.Blocks.Clear();
            Paragraph par = new Paragraph();
            par.Inlines.Clear();
            // The whole text goes into a single Run, so it is shown as plain text inside one
            // paragraph.
            par.Inlines.Add(new Run(txtContent));
            richTextBox.Document.Blocks.Add(par);
        }

        private void CancelPublicNotice_Btn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
   

       
    }
}
