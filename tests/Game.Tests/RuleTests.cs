using System;
using MyNetwork;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules that the account, chat and data jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void ADelphiStringIsCutToItsRoomAndPaddedWithZeros()
        {
            PacketBuffer pb = new PacketBuffer(4);
            pb.AddDelphiString("averyveryverylongaccount", 20);
            pb.AddDelphiStringByUTF8("名字", 18);

            Assert.Equal(21 + 19, pb.Length);
            Assert.Equal(20, pb.GetInt8(0));
            Assert.Equal("averyveryverylongacc", pb.GetDelphiString(0));
            Assert.Equal("名字", pb.GetDelphiStringByUTF8(21));
            Assert.Equal(0, pb.GetInt8(21 + 1 + 6));
        }

        [Fact]
        public void TheLoginEncryptionLeavesTheHeaderAndComesUndoneWithTheSameKey()
        {
            PacketBuffer pb = new PacketBuffer(64);
            pb.AddBytes(BitConverter.GetBytes((ushort)41));
            pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_USER_LOGIN));
            pb.AddDelphiString("player1", 20);
            pb.AddMD5String("secret");
            byte[] plain = pb.GetBytes(0, pb.Length);

            pb.DoMyEncrypt(0x12345678);
            Assert.Equal(plain[..4], pb.GetBytes(0, 4));
            Assert.NotEqual(plain[4..], pb.GetBytes(4, pb.Length - 4));

            PacketBuffer wrongKey = new PacketBuffer(pb.GetBytes(0, pb.Length));
            wrongKey.DoMyEncrypt(0x12345679);
            Assert.NotEqual(plain, wrongKey.mBuffer);

            pb.DoMyEncrypt(0x12345678);
            Assert.Equal(plain, pb.GetBytes(0, pb.Length));
        }

        [Fact]
        public void AnIdCardNumberPassesOnlyWithARealBirthDateAndItsCheckCharacter()
        {
            Assert.True(IDCardNumberVerifier.isIDCardNumValid("11010519491231002X"));
            Assert.False(IDCardNumberVerifier.isIDCardNumValid("110105194912310021"));   // wrong check character
            Assert.False(IDCardNumberVerifier.isIDCardNumValid("11010519491331002X"));   // month 13
            Assert.False(IDCardNumberVerifier.isIDCardNumValid("1101051949123100"));     // too short
        }

        [Fact]
        public void TheWordFilterMasksEachBadWordInsideAText()
        {
            Fliter.LoadFromString("bad\r\nworse\r\n");

            Assert.Equal("***", Fliter.CleanFourWord("bad"));
            Assert.Equal("so *** and *****!", Fliter.CleanFourWord("so bad and worse!"));
            Assert.Equal("good", Fliter.CleanFourWord("good"));
        }

        [Fact]
        public void ACsvFieldInQuotesKeepsItsCommasAndQuotes()
        {
            string[][] rows = CSVUtil.SplitCSV("1,\"Sword, long\",\"say \"\"hi\"\"\"\r\n\r\n2,Shield,x\n");

            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "1", "Sword, long", "say \"hi\"" }, rows[0]);
            Assert.Equal(new[] { "2", "Shield", "x" }, rows[1]);
        }
    }
}
