/*
 * Tests the static Date_xml store against a temp copy of the shipped data file, so adds and
 * deletes leave the original alone. The constructor makes a fresh copy for each test, and Dispose
 * restores data_path and deletes the copy, because the path is static state that every test
 * shares.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace pellalia
{
    // Date_xml.data_path is static: the tests that set it stay in this one class, so none runs beside another.
    public class DateXmlTests : IDisposable
    {
        /// <summary>
        /// This is read at construction, before the test changes data_path, so Dispose can restore
        /// it.
        /// </summary>
        private readonly string _shipped = Date_xml.data_path;
        private readonly string _copy = Path.GetTempFileName();

        public DateXmlTests()
        {
            // The overwrite flag is needed because GetTempFileName has already created an empty
            // file at _copy.
            File.Copy(_shipped, _copy, true);
        }

        public void Dispose()
        {
            Date_xml.data_path = _shipped;
            File.Delete(_copy);
        }

        [Fact]
        public void Start_ShippedDataFileBesideTheExe_ListsNoEntries()
        {
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "data.xml", Date_xml.data_path);
            Assert.Empty(Date_xml.GetAllXmlDatas());
        }

        [Fact]
        public void AddAndDelete_ChangeOnlyTheMatchingEntry()
        {
            Date_xml.data_path = _copy;
            Date_xml.AddUrl("http://a.example", "A", "");
            Date_xml.AddUrl("http://b.example", "B", "pw");

            var all = Date_xml.GetAllXmlDatas();
            Assert.Equal(new[] { "http://a.example|A|", "http://b.example|B|pw" }, all.Select(d => d.url + "|" + d.name + "|" + d.password));

            // DelUrl also matches on the password, so the wrong password "other" leaves both
            // entries in place.
            Date_xml.DelUrl("http://b.example", "B", "other");
            Assert.Equal(2, Date_xml.GetAllXmlDatas().Count);

            Date_xml.DelUrl("http://a.example", "A", "");
            Assert.Equal("B", Date_xml.GetAllXmlDatas().Single().name);
        }

        [Fact]
        public void AddAndDelete_WithoutDataFile_ReturnNoUrl()
        {
            // With no file at this path, both calls return a Data_Url with an empty url instead of
            // throwing.
            Date_xml.data_path = _copy + ".missing";
            Assert.Equal("", Date_xml.AddUrl("http://a.example", "A", "").url);
            Assert.Equal("", Date_xml.DelUrl("http://a.example", "A", "").url);
        }

        [Fact]
        public void ProtectedEntry_ComesBackOnlyWithItsPassword()
        {
            Date_xml.data_path = _copy;
            // The url and name are encrypted with the entry's own password, and that password with
            // a fixed key, so reading the entry back takes two decryptions.
            Date_xml.AddUrl(AesClass.AesEncrypt("http://s.example", "pw"), AesClass.AesEncrypt("Secret", "pw"), AesClass.AesEncrypt("pw", "YOUR_KEY_HERE"));

            Data_Url stored = Date_xml.GetAllXmlDatas().Single();
            Assert.NotEqual("http://s.example", stored.url);
            string pass = AesClass.AesDecrypt(stored.password, "YOUR_KEY_HERE");
            Assert.Equal("pw", pass);
            Assert.Equal("http://s.example", AesClass.AesDecrypt(stored.url, pass));
            Assert.Equal("Secret", AesClass.AesDecrypt(stored.name, pass));
            // Decrypting with the wrong key yields an empty string, not an exception.
            Assert.Equal("", AesClass.AesDecrypt(stored.url, "wrong"));

            // Checks that a non-ASCII key also round-trips.
            Assert.Equal("http://s.example", AesClass.AesDecrypt(AesClass.AesEncrypt("http://s.example", "密码"), "密码"));
        }
    }
}
