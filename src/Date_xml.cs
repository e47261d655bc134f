/*
 * Keeps URL records in data.xml in the application's base directory, as Data elements under a
 * Datas root, each with url, name and password children. Every call loads the whole file, edits
 * the XDocument in memory and saves it back, so no state is held between calls. AddUrl and DelUrl
 * report failure by returning a Data_Url whose fields are still empty, which callers test through
 * url. GetAllXmlDatas instead lets exceptions from a missing file or element reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace pellalia
{
    /// <summary>
    /// One record as stored in the file; for password-protected records all three fields hold
    /// Base64 ciphertext.
    /// </summary>
    class Data_Url
    {
        public string url = "";
        public string name = "";
        public string password = "";

    }


    class Date_xml
    {

        public static string data_path = System.AppDomain.CurrentDomain.BaseDirectory + "data.xml";

        public static List<Data_Url> GetAllXmlDatas()
        {
            XDocument mydoc = XDocument.Load(data_path);  //获取XML文件
            XElement root = mydoc.Element("Datas"); //获取根节点
            List<Data_Url> list = new List<Data_Url>();
            // Descendants finds Data elements at any depth, not just direct children of the root.
            // A Data element missing any of the three children throws on .Value.
            foreach (XElement el_data in root.Descendants("Data"))//循环Data节点
            {
                Data_Url new_du = new Data_Url();

                new_du.url = el_data.Element("url").Value;//获取url值 
                new_du.name = el_data.Element("name").Value;//获取name值 
                new_du.password = el_data.Element("password").Value;//获取password值 
                list.Add(new_du);

            }

            return list;
        }


        public static Data_Url AddUrl(string url, string name, string password)
        {
            Data_Url u = new Data_Url();
            // Any failure while loading, appending or saving leaves u with empty fields, which the
            // caller reads as failure. On success, u carries the values exactly as passed.
            try
            {
                XDocument mydoc = XDocument.Load(data_path);  //获取XML文件
                XElement el_datas = mydoc.Element("Datas"); //获取根节点

                XElement data_node = new XElement("Data"); //新增Data节点

                data_node.Add(new XElement("url", url));
                data_node.Add(new XElement("name", name));
                data_node.Add(new XElement("password", password));

                el_datas.Add(data_node); //添加节点到根节点
                mydoc.Save(data_path);

                u.url = url;
                u.name = name;
                u.password = password;

                return u;
            }
            catch (Exception)
            {
                return u;
            }

        }


        public static Data_Url DelUrl(string url, string name, string password)
        {

            Data_Url u = new Data_Url();

            try
            {
                XDocument mydoc = XDocument.Load(data_path);//获取XML文件
                XElement el_datas = mydoc.Element("Datas"); //获取根节点
                // A record matches only when all three stored values equal the arguments under
                // ordinal comparison, so protected records must be passed in encrypted form.
                var ms = from a in el_datas.Descendants("Data")
                         where (a.Element("name").Value.Equals(name)
                         && a.Element("url").Value.Equals(url)
                         && a.Element("password").Value.Equals(password))
                         select a; //选择节点
                if (!ms.Any()) return u; //没有匹配的节点
                // Removes every matching element, so duplicates with the same three values all go
                // in one call.
                ms.Remove(); //删除节点
                mydoc.Save(data_path); //保存至XML文档
                u.url = url;
                u.name = name;
                u.password = password;

            }
            catch (Exception)
            {

            }


            // u is filled only after a successful save; no match or an exception returns it with
            // empty fields.
            return u;

        }





    }
}
