/*
 * Window that shows an upgrade notice and lets the user open a download link. The constructor
 * stores the link and writes the notice into the rich text box. The download button hands the link
 * to the operating system, reports false through UpDataWindowPassValues and closes. Window_Closing
 * reports the current flag, which stays true unless the download handler ran.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace ZALVALIX.views
{
    /// <summary>
    /// UpDataWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UpDataWindow : Window
    {

        public event UpDataWindowPassValuesEventHandler UpDataWindowPassValues;

        public String strURL;
        /// <summary>
        /// Starts true and is set to false only by the download handler.
        /// </summary>
        private Boolean blUpGradeResult;
        public UpDataWindow(String _strUpGradeContent, String _strURL)
        {
            this.InitializeComponent();
            
            this.strURL = _strURL;
            if (UpGrade_TextBox != null)
            {
                LoadText(this.UpGrade_TextBox, _strUpGradeContent);
            }

            blUpGradeResult = true;
        }

        ///richTextBox 赋值
        public void LoadText(RichTextBox richTextBox, String txtContent)
        {
            richTextBox.Document.Blocks.Clear();

            Paragraph pg = new Paragraph();
            pg.Inlines.Clear();
            pg.Inlines.Add(new Run(txtContent));

            richTextBox.Document.Blocks.Add(pg);
        }

        private void DownLoad_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(strURL);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            // Reported as false even when starting the link failed.
            blUpGradeResult = false;
            UpDataWindowPassValues(blUpGradeResult);
            this.Close();
        }

        private void Cancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UpDataWindowPassValues(blUpGradeResult);
        }
        
    }
}
