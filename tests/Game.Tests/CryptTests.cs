/*
 * Round-trips a UTF-8 string through Crypt: EnCrypt adds one byte and changes the others, and
 * Decrypt restores the original bytes.
 */
using System.Text;
using Game;
using Xunit;

namespace Game.Tests
{
    public class CryptTests
    {
        [Fact]
        public void EncryptedBytesComeBackWhole()
        {
            var crypt = new Crypt();
            byte[] plain = Encoding.UTF8.GetBytes("account:secret-password");
            byte[] sealedBytes = crypt.EnCrypt(plain);
            Assert.Equal(plain.Length + 1, sealedBytes.Length);
            Assert.NotEqual(plain, sealedBytes[..plain.Length]);
            Assert.Equal(plain, crypt.Decrypt(sealedBytes));
        }
    }
}
