/*
 * Feeds sample MICR lines to MicrParse, constructed with the engine's key, and checks that both
 * the standard parse and the CMC-7 parse leave every read field as "Key Invalid".
 */
using Eldalix.Utilities.MICR;
using Xunit;

namespace Eldalix.Everest.Tests
{
    public class MicrParseTests
    {
        // The key that the engine passes in Everest.DeviceCallbacks.cs; the licence check refuses it.
        private const string EngineKey = "4P4N1N1U$30N!Y";

        [Fact]
        public void EngineKeyIsRefusedSoEveryFieldReadsKeyInvalid()
        {
            MicrParse mputil = new MicrParse(EngineKey);
            mputil.ParseMICRLine(":011000015:12345<678<;0000012500;");
            Assert.Equal("Key Invalid", mputil.Routing);
            Assert.Equal("Key Invalid", mputil.Account);
            Assert.Equal("Key Invalid", mputil.AmountField);
            // The refused key does not set AmountRejected, even though the amount was never
            // parsed.
            Assert.False(mputil.AmountRejected);
        }

        [Fact]
        public void Cmc7ParseIsBehindTheSameCheck()
        {
            MicrParse mputil = new MicrParse(EngineKey);
            // The CMC-7 call also fills OnUS and FullOnUs, so those fields are checked too.
            mputil.ParseMICRLineCMC7("<12345678<0123456789>012345678901:");
            Assert.Equal("Key Invalid", mputil.Routing);
            Assert.Equal("Key Invalid", mputil.OnUS);
            Assert.Equal("Key Invalid", mputil.FullOnUs);
        }
    }
}
