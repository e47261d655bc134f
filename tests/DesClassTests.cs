/*
 * Checks that DesClass round-trips text with an eight-character key, and returns input that is not
 * Base64 unchanged.
 */
using Xunit;

namespace pellalia
{
    public class DesClassTests
    {
        [Fact]
        public void EncryptThenDecrypt_GivesTheTextBack()
        {
            string secret = DesClass.EncryptDES("http://a.example", "key12345");
            Assert.NotEqual("http://a.example", secret);
            Assert.Equal("http://a.example", DesClass.DecryptDES(secret, "key12345"));
        }

        [Fact]
        public void Decrypt_TextThatIsNotBase64_ReturnsIt()
        {
            // No exception is expected here.
            Assert.Equal("not base64!", DesClass.DecryptDES("not base64!", "key12345"));
        }
    }
}
