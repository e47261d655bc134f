/*
 * Main window of a bookmark list. It loads every record through Date_xml, shows them as pooled
 * Web_Item buttons in _wp_all, and adds, edits and deletes records through a form panel. For
 * records saved with a password, url and name are AES-encrypted with that password, and the
 * password itself is encrypted with a fixed key; such records appear only when the search box
 * holds that password exactly. _urlDataList keeps records in stored form while Web_Item controls
 * hold decrypted values, so update and delete encrypt form values again before matching against
 * the file.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using pellalia.Properties;

namespace pellalia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Holds all records in stored form, loaded once at start and kept in step with each
        /// successful add, update or delete.
        /// </summary>
        List<Data_Url> _urlDataList = new List<Data_Url>();
        /// <summary>
        /// Pool of Web_Item controls already placed in _wp_all; collapsed ones are reused by
        /// GetItem instead of creating new controls.
        /// </summary>
        List<Web_Item> _WebItemList = new List<Web_Item>();

        /// <summary>
        /// Values from the last ShowDetailPanel call, decrypted for protected records; UpdateUrl
        /// uses them to locate the record it replaces.
        /// </summary>
        private string _old_url = "";
        private string _old_name = "";
        private string _old_password = "";


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = "pellalia";
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            InitData();
            InitUI();
        }


        private void InitData()
        {
            _urlDataList = Date_xml.GetAllXmlDatas();
        }
        /// <summary>
        /// Builds the first display: only records without a password are shown, with no search
        /// applied.
        /// </summary>
        private void InitUI()
        {
            _wp_all.Children.Clear();
            foreach(Data_Url u in _urlDataList)
            {
                if (string.IsNullOrEmpty(u.password))
                {
                    Web_Item wi = this.GetItem();
                    wi.Width = 294;
                    wi.SetData(u.url, u.name, u.password);
                    wi.Visibility = Visibility.Visible;
                   
                }
            }

           
        }


        /// <summary>
        /// Returns the first collapsed pooled control, or creates one, links it back to this window
        /// for edit clicks, and adds it to both the panel and the pool. A reused control is still
        /// collapsed, so the caller must make it visible before the next call or the same control
        /// is handed out again.
        /// </summary>
        private Web_Item GetItem()
        {
            for (int i = 0; i < _WebItemList.Count; i++)
            {
                if (_WebItemList[i].Visibility == Visibility.Collapsed)
                {
                    return _WebItemList[i];
                }
            }

            Web_Item newitem = new Web_Item();
            newitem.mainWin = this;
            _wp_all.Children.Add(newitem);
            _WebItemList.Add(newitem);
            return newitem;

        }

        /// <summary>
        /// Environment.Exit ends the process at once with exit code 0.
        /// </summary>
        private void Close_App(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }


       

       

        private void Move_Window(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        private void SearchUrl(object sender, RoutedEventArgs e)
        {
            refreshUI();
        }

        private void refreshUI()
        {

            #region 清除原始数据
            string keyword = _Search_word.Text;
            // Hides every pooled control first, so only records matching this search become
            // visible again.
            foreach (Web_Item web in _WebItemList)
            {
                web.Visibility = Visibility.Collapsed;
            }

            #endregion
            foreach (Data_Url u in _urlDataList)
            {

                string url = u.url;
                string name = u.name;
                string pass = u.password;


                bool b = false;

                #region 没秘钥 没搜索条件 都显示
                // With an empty search box, every unprotected record is shown.
                if (string.IsNullOrEmpty(keyword) && string.IsNullOrEmpty(pass))
                {
                    b = true;

                }
                #endregion
                #region 没秘钥 有搜索条件
                if (!string.IsNullOrEmpty(keyword) && string.IsNullOrEmpty(pass))
                {
                    // With a keyword, an unprotected record shows when the keyword occurs in its
                    // name or URL. IndexOf(string) compares case-sensitively, so "Mail" does not
                    // match "mail".
                    if (name.IndexOf(keyword) >= 0)
                    {
                        b = true;
                    }
                    if (url.IndexOf(keyword) >= 0)
                    {
                        b = true;
                    }
                }
                #endregion

                #region 检查秘钥
                // A protected record shows only when its stored password, decrypted with the fixed
                // key, equals the search text. The Length check skips passwords that fail to
                // decrypt, since AesDecrypt returns an empty string then. For example, a record
                // saved with "p1" appears when "p1" is typed, and its name and URL are then
                // decrypted with "p1".
                if (pass.Length>0 && AesClass.AesDecrypt(pass, "YOUR_KEY_HERE").Length > 0 && AesClass.AesDecrypt(pass, "YOUR_KEY_HERE")==keyword)
                {
                    pass = AesClass.AesDecrypt(pass, "YOUR_KEY_HERE");
                    name = AesClass.AesDecrypt(name,pass);
                    url = AesClass.AesDecrypt(url, pass);

                    b = true;
                }

                #endregion





                if (b)
                {
                    Web_Item wi = this.GetItem();
                    // The control gets decrypted values, so an edit started from it shows plain
                    // text.
                    wi.SetData(url, name, pass);
                    wi.Visibility = Visibility.Visible;
                    
                }


            }


        }

        /// <summary>
        /// Validates the form, encrypts protected records, and writes the record through Date_xml.
        /// On success it adds the stored form to _urlDataList and reruns the current search.
        /// </summary>
        private void AddUrl(object sender, RoutedEventArgs e)
        {
            string url = _addUrl_url.Text;
            string name = _addUrl_name.Text;
            string pass = _addUrl_password.Text;


            if (string.IsNullOrWhiteSpace(url))
            {
                MessageBox.Show("网址不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBox.Show("名称不能为空");
                return;
            }

            // Url and name are encrypted with the user's password as key, and the password with
            // the fixed key. An empty password stores all three as plain text.
            if (!string.IsNullOrEmpty(pass))
            {
                url = AesClass.AesEncrypt(url, pass);
                name = AesClass.AesEncrypt(name, pass);
                pass = AesClass.AesEncrypt(pass, "YOUR_KEY_HERE");
            }

            Data_Url du = Date_xml.AddUrl(url, name, pass);

            if (string.IsNullOrEmpty(du.url))
            {
                MessageBox.Show("添加失败");
            }
            else
            {
                _urlDataList.Add(du);
                refreshUI();
                MessageBox.Show("添加成功");
            }
        }

        /// <summary>
        /// Replaces the record last opened in the detail panel by deleting its stored form, then
        /// adding the form's values as a new record. If the delete succeeds but the add fails, the
        /// old record is already gone from both the file and _urlDataList.
        /// </summary>
        private void UpdateUrl(object sender, RoutedEventArgs e)
        {
            string url = _addUrl_url.Text;
            string name = _addUrl_name.Text;
            string pass = _addUrl_password.Text;


            if (string.IsNullOrWhiteSpace(url))
            {
                MessageBox.Show("网址不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBox.Show("名称不能为空");
                return;
            }

            string old_url = this._old_url, old_name = this._old_name, old_password = this._old_password;
            // The panel held decrypted values, so they are encrypted again. The same text and key
            // give the same ciphertext, which reproduces the strings stored in the file.
            if (!string.IsNullOrEmpty(_old_password))
            {
                old_url = AesClass.AesEncrypt(_old_url, _old_password);
                old_name = AesClass.AesEncrypt(_old_name, _old_password);
                old_password = AesClass.AesEncrypt(_old_password, "YOUR_KEY_HERE");

            }

            if (!string.IsNullOrEmpty(pass))
            {
                url = AesClass.AesEncrypt(url, pass);
                name = AesClass.AesEncrypt(name, pass);
                pass = AesClass.AesEncrypt(pass, "YOUR_KEY_HERE");
            }

            Data_Url du = Date_xml.DelUrl(old_url, old_name, old_password);

            if (string.IsNullOrEmpty(du.url))
            {
                MessageBox.Show("更新失败");
            }
            else
            {
                // Drops every in-memory copy with the same three stored values, matching DelUrl,
                // which removes every such element from the file.
                _urlDataList.RemoveAll(rm => rm.url == old_url && rm.name == old_name && rm.password == old_password);

                Data_Url du_new = Date_xml.AddUrl(url, name, pass);
                if (string.IsNullOrEmpty(du_new.url))
                {
                    MessageBox.Show("更新失败");

                }
                else
                {
                    _urlDataList.Add(du_new);
                    refreshUI();
                    MessageBox.Show("更新成功");

                }

            }
        }


        /// <summary>
        /// Deletes the record described by the current form fields rather than the _old_* values,
        /// encrypting protected values the same way as AddUrl before matching.
        /// </summary>
        private void DelUrl(object sender, RoutedEventArgs e)
        {
            string url = _addUrl_url.Text;
            string name = _addUrl_name.Text;
            string password = _addUrl_password.Text;


            if (string.IsNullOrWhiteSpace(url))
            {
                MessageBox.Show("网址不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBox.Show("名称不能为空");
                return;
            }

            if (!string.IsNullOrEmpty(password))
            {
                url = AesClass.AesEncrypt(url, password);
                name = AesClass.AesEncrypt(name, password);
                password = AesClass.AesEncrypt(password, "YOUR_KEY_HERE");
            }

            Data_Url du = Date_xml.DelUrl(url, name, password);

            if (string.IsNullOrEmpty(du.url))
            {
                MessageBox.Show("删除失败");
            }
            else
            {
                _urlDataList.RemoveAll(rm => rm.url == url && rm.name == name && rm.password == password);

                refreshUI();


                MessageBox.Show("删除成功");

            }
        }
        /// <summary>
        /// 显示详情
        /// </summary>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <param name="password"></param>
        public  void ShowDetailPanel(string url,string name,string password)
        {
            // Called from Web_Item.EditClick with that item's decrypted values. It saves them in
            // the _old_* fields for UpdateUrl and switches the panel to edit mode.
            _addUrl_url.Text = url;
            this._old_url = url;
            _addUrl_name.Text = name;
            this._old_name = name;
            _addUrl_password.Text = password;
            this._old_password = password;
            _Addbtn.Visibility = Visibility.Collapsed;
            _Delbtn.Visibility = Visibility.Visible;
            _Updatebtn.Visibility = Visibility.Visible;

            _AddPanel.Visibility = Visibility.Visible;



        }

        private void AddUrlPanelClick(object sender, RoutedEventArgs e)
        {
        
            // Switches the panel to add mode. The _old_* fields keep their values, but the Update
            // button that reads them is hidden.
            _addUrl_url.Text = "";

            _addUrl_name.Text = "";
            _addUrl_password.Text = "";
            _Addbtn.Visibility = Visibility.Visible;
            _Delbtn.Visibility = Visibility.Collapsed;
            _Updatebtn.Visibility = Visibility.Collapsed;

            _AddPanel.Visibility = Visibility.Visible;




        }

        private void HideUrlPanelClick(object sender, MouseButtonEventArgs e)
        {
            this._AddPanel.Visibility = Visibility.Collapsed;
        }

        private void AboutClick(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("pellalia v1.1\r\nby qualedex");
        }

        private void SetTopMostClick(object sender, RoutedEventArgs e)
        {
            // Toggles always-on-top, then relabels the button to match the new state.
            this.Topmost = !this.Topmost;

            if (this.Topmost)
            {
                this._TopMost_btn.Content = "后";
            }
            else
            {
                this._TopMost_btn.Content = "前";
            }
        }
    }
}
