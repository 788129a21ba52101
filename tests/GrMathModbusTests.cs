/*
 * Pins down GrMath conversions and validators, the GrModbus CRC and the frame kinds
 * ExtractDataModbus reports, and checks the FennoVik Math and Modbus classes on a sample of the
 * same inputs. The validators return 0 when valid, 1 for empty, 2 for too long and 3 for a bad
 * character.
 */
using TelleTec;
using Xunit;

namespace Tests
{
    public class GrMathModbusTests
    {
        [Fact]
        public void ConversionsAndValidators()
        {
            GrMath math = new GrMath();
            Assert.Equal("7667584", math.HexToDec("74FF80"));
            // Empty input yields the string -1 instead of an exception.
            Assert.Equal("-1", math.HexToDec(""));
            // A long return lets FFFFFFFF come out as 4294967295.
            Assert.Equal(4294967295L, math.HexToDecUInt("FFFFFFFF"));
            // Leading zeros are dropped: 0F gives 1111, not 00001111.
            Assert.Equal("1111", math.HexToBin("0F"));
            Assert.Equal(10m, math.BinToDec("1010"));
            Assert.Equal("a001", math.BinToHex("1010000000000001"));
            Assert.Equal("ff", math.DecToHex(255));
            // A is 65 and B is 66, each followed by a space; in hex a newline gives a, lowercase
            // and unpadded.
            Assert.Equal("65 66 ", math.SimbToAsciiDec("AB"));
            Assert.Equal("41 a ", math.SimbToAsciiHex("A\n"));
            // Operands are right-aligned: 101 xor 011 is 110, padded to 16 digits, while the
            // 17-digit case keeps its length and flips only its last four bits, 0101 to 1010.
            Assert.Equal("0000000000000110", math.binXor("101", "11"));
            Assert.Equal("10010001101001010", math.binXor("10010001101000101", "1111"));
            Assert.Equal("A0", math.DelNulFromString("00A0"));
            Assert.Equal("0", math.DelNulFromString("000"));
            // Only hex digits survive, in their own case: 0, 1, A and f from 0x1-A f.
            Assert.Equal("01Af", math.ConvertGarbageToClearHex("0x1-A f"));
            Assert.True(math.CompareTwhooHex("0a1f", "0A1F"));
            // Case is ignored but leading zeros count, so 0a differs from A.
            Assert.False(math.CompareTwhooHex("0a", "A"));

            Assert.Equal(0, math.ValidatorStringbBin("0101"));
            Assert.Equal(1, math.ValidatorStringbBin(""));
            // 65 binary, 17 hex and 19 decimal digits are too long, while ValidatorBigStringHex
            // accepts 40.
            Assert.Equal(2, math.ValidatorStringbBin(new string('1', 65)));
            Assert.Equal(3, math.ValidatorStringbBin("012"));
            Assert.Equal(0, math.ValidatorStringHex("09afAF"));
            Assert.Equal(2, math.ValidatorStringHex(new string('F', 17)));
            Assert.Equal(3, math.ValidatorStringHex("0G"));
            Assert.Equal(0, math.ValidatorBigStringHex(new string('F', 40)));
            Assert.Equal(0, math.ValidatorStringDec("123"));
            Assert.Equal(2, math.ValidatorStringDec(new string('9', 19)));
            Assert.Equal(3, math.ValidatorStringDec("1a"));

            FennoVik.Math oldMath = new FennoVik.Math();
            Assert.Equal("7667584", oldMath.HexToDec("74FF80"));
            Assert.Equal(3, oldMath.ValidatorStringHex("0G"));
            Assert.Equal(4294967295L, oldMath.HexToDecUInt("FFFFFFFF"));
            Assert.Equal("10010001101001010", oldMath.binXor("10010001101000101", "1111"));
        }

        [Fact]
        public void CrcIsLowByteFirst()
        {
            // Case is normalised since only the digits are asserted; the low byte C5 comes first.
            Assert.Equal("C5CD", new GrModbus().HexToCrcSum("01030000000A").ToUpper());
            Assert.Equal("C5CD", new FennoVik.Modbus().HexToCrcSum("01030000000A").ToUpper());
        }

        [Fact]
        public void ExtractDataModbusRecognisesEachFrame()
        {
            GrModbus modbus = new GrModbus();

            // Reply from slave 1 to function 3: byte count 02, data 002A, CRC 399B; cntByteData
            // equals that byte count.
            mbNAndLMBPack pack = modbus.ExtractDataModbus("010302002A399B");
            Assert.Equal("slave", pack.sourceCommandRes);
            Assert.Equal(3, pack.typeMBComandRes);
            Assert.Equal(2, pack.cntByteData);
            Assert.Equal("002A", pack.data);

            pack = modbus.ExtractDataModbus("01030000000AC5CD");
            Assert.Equal("master", pack.sourceCommandRes);
            Assert.Equal("0000", pack.adresMBCellRes);
            // cntByteData is 20 for a register count of 0x000A, twice the count.
            Assert.Equal(20, pack.cntByteData);

            pack = modbus.ExtractDataModbus("010600010003980B");
            Assert.Equal("masterWrite", pack.sourceCommandRes);
            Assert.Equal("0001", pack.adresMBCellRes);
            Assert.Equal("0003", pack.data);

            pack = modbus.ExtractDataModbus("01100001000204000A01029230");
            Assert.Equal("master10H", pack.sourceCommandRes);
            Assert.Equal(0x10, pack.typeMBComandRes);
            Assert.Equal("000A0102", pack.data);

            // The short answer to that write is told apart from the request, and its address field
            // is left unset.
            pack = modbus.ExtractDataModbus("0110000100021008");
            Assert.Equal("slave10H", pack.sourceCommandRes);
            Assert.Null(pack.adresMBCellRes);

            // 0x83 is function 3 with the high bit set, an exception reply; its data is the
            // one-byte code 02.
            pack = modbus.ExtractDataModbus("018302C0F1");
            Assert.Equal("slaveReadErr", pack.sourceCommandRes);
            Assert.Equal(0x83, pack.typeMBComandRes);
            Assert.Equal("02", pack.data);

            // The frame from above with its last CRC digit changed is rejected as incognito, and
            // the slave number stays 0.
            pack = modbus.ExtractDataModbus("01030000000AC5CE");
            Assert.Equal("incognito", pack.sourceCommandRes);
            Assert.Equal(0, pack.numberSlaveRes);

            pack = modbus.ExtractDataModbus("01020105618B");
            Assert.Equal("slave", pack.sourceCommandRes);
            Assert.Equal(2, pack.typeMBComandRes);
            Assert.Equal("05", pack.data);

            pack = modbus.ExtractDataModbus("01020000000879CC");
            Assert.Equal("master", pack.sourceCommandRes);
            Assert.Equal(2, pack.typeMBComandRes);

            FennoVik.mbNAndLMBPack oldPack = new FennoVik.Modbus().ExtractDataModbus("018302C0F1");
            Assert.Equal("slaveReadErr", oldPack.sourceCommandRes);
            oldPack = new FennoVik.Modbus().ExtractDataModbus("01020105618B");
            Assert.Equal(2, oldPack.typeMBComandRes);
        }
    }
}
