/*
 * Checks three helpers with fixed inputs and no server: an identity number check, a word mask and
 * a CSV splitter.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules that the account, chat and data jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void AnIdCardNumberPassesOnlyWithARealBirthDateAndItsCheckCharacter()
        {
            Assert.True(IDCardNumberVerifier.isIDCardNumValid("11010519491231002X"));
            Assert.False(IDCardNumberVerifier.isIDCardNumValid("110105194912310021"));   // wrong check character
            Assert.False(IDCardNumberVerifier.isIDCardNumValid("11010519491331002X"));   // month 13
            // Sixteen characters, two fewer than the 18 of the others.
            Assert.False(IDCardNumberVerifier.isIDCardNumValid("1101051949123100"));     // too short
        }

        [Fact]
        public void TheWordFilterMasksEachBadWordInsideAText()
        {
            Fliter.LoadFromString("bad\r\nworse\r\n");

            Assert.Equal("***", Fliter.CleanFourWord("bad"));
            // Each match becomes as many asterisks as it has letters, so bad gives three and worse
            // five, and the text around them stays.
            Assert.Equal("so *** and *****!", Fliter.CleanFourWord("so bad and worse!"));
            Assert.Equal("good", Fliter.CleanFourWord("good"));
        }

        [Fact]
        public void ACsvFieldInQuotesKeepsItsCommasAndQuotes()
        {
            // A blank line between the rows is dropped, and a row may end in CR LF or in LF alone;
            // a doubled quote inside quotes stands for one quote.
            string[][] rows = CSVUtil.SplitCSV("1,\"Sword, long\",\"say \"\"hi\"\"\"\r\n\r\n2,Shield,x\n");

            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "1", "Sword, long", "say \"hi\"" }, rows[0]);
            Assert.Equal(new[] { "2", "Shield", "x" }, rows[1]);
        }
    }
}
