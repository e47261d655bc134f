/*
 * One bookmark button in the main window's list: SetData stores a record's values and shows the
 * name as the button label. Its handlers copy the URL to the clipboard, open it, or pass the
 * stored values to MainWindow.ShowDetailPanel for editing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace pellalia
{
    /// <summary>
    /// Web_Item.xaml 的交互逻辑
    /// </summary>
    public partial class Web_Item : UserControl
    {
        public Web_Item()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by MainWindow.GetItem; EditClick throws NullReferenceException if it is still null.
        /// </summary>
        public MainWindow mainWin;

        /// <summary>
        /// Values as passed to SetData; for protected records, MainWindow.refreshUI has already
        /// decrypted them.
        /// </summary>
        public string _url = "";
        public string _name = "";
        public string _password = "";
        public void SetData(string url,string name,string password)
        {
            _url = url;
            _name = name;
            _password = password;
            _button_web_name.Content = name;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Unlike CopyButton_Click, this handler does not catch clipboard exceptions.
            Clipboard.SetDataObject(this._url);

        }

        private void CopyButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clipboard failures are ignored.
                Clipboard.SetDataObject(_url);
            }
            catch
            {
            }
           
        }

        private void EditClick(object sender, RoutedEventArgs e)
        {
            mainWin.ShowDetailPanel(this._url, this._name, this._password);
        }

        private void JumpUrlClick(object sender, RoutedEventArgs e)
        {
            
            try {

                // Passes the URL text straight to Process.Start; any exception, such as for text
                // the system cannot open, is shown in a message box.
                System.Diagnostics.Process.Start(this._url);
            }
            catch(Exception ess)
            {

                MessageBox.Show(ess.Message);
            }
        }
    }
}
