/*
 * Turns one Modbus RTU frame, written as hex text with two characters per byte, into a filled
 * mbNAndLMBPack. ExtractDataModbus picks a layout from the function code in chars 2-3 and cuts a
 * candidate frame from the front of the input. It accepts the frame only when the frame's last
 * four chars match HexToCrcSum computed over the chars before them. HexToCrcSum works on binary
 * strings through the shared GrMath helper and pads with AddAnyNull. Only the first frame in the
 * string is read, and lengMBPack tells how many chars it took.
 */
using System;

namespace TelleTec
{
    /// <summary>
    /// One decoded frame. ExtractDataModbus sets every field, and what cntByteData and data hold
    /// depends on which layout matched.
    /// </summary>
    public class mbNAndLMBPack
    {
        /// <summary>
        /// Номер слейва структуры 2)4)6); Слейв структуры 1)3)5);
        /// </summary>
        public byte numberSlaveRes;
        /// <summary>
        /// Function code as a number: 1 to 6, 0x10 (16), or an exception code such as 0x83. It
        /// stays 0 when no layout matched.
        /// </summary>
        public byte typeMBComandRes;
        /// <summary>
        /// Start address as four hex chars copied from chars 4-7 of the frame. It is null for read
        /// replies, exception replies and slave10H.
        /// </summary>
        public string adresMBCellRes;
        /// <summary>
        /// The exact hex text of the accepted frame, CRC included.
        /// </summary>
        public string safeCommadRes;
        /// <summary>
        /// For read replies and long 0x10 frames this is the byte count read from the frame. For
        /// fixed 8-byte 01-04 and 0x10 frames it is the quantity field times two, so quantity 0005
        /// gives 10. It is 0 for 05 and 06, and 1 for exception replies.
        /// </summary>
        public int cntByteData;
        /// <summary>
        /// Payload as hex text: the data bytes, the value written by 05 or 06, the exception code,
        /// or empty for fixed 8-byte reads.
        /// </summary>
        public string data;
        /// <summary>
        /// Number of hex chars in the accepted frame, two per byte, so an 8-byte frame gives 16. It
        /// is 0 when nothing matched.
        /// </summary>
        public int lengMBPack;
        /// <summary>
        /// Label of the matched layout: slave, master, masterWrite, master10H, slave10H,
        /// slaveReadErr or slaveWriteErr. It is incognito when nothing matched.
        /// </summary>
        public string sourceCommandRes;

        /// <summary>
        /// Sets neutral defaults, so a frame that fails every check comes back with slave 0, type
        /// 0, null strings, zero lengths and the label incognito.
        /// </summary>
        public mbNAndLMBPack(int n)
        {
            this.numberSlaveRes = 0;
            this.typeMBComandRes = 0;
            this.adresMBCellRes = null;
            this.safeCommadRes = null;
            this.cntByteData = 0;
            this.data = null;
            this.lengMBPack = 0;
            this.sourceCommandRes = "incognito";

        }

    }



    public class GrModbus
    {
        /// <summary>
        /// Shared converter for hex and binary text, used both by the CRC and by the field parsing.
        /// </summary>
        private GrMath myMath = new GrMath();
        private const int szBytesCmdMS123456SL10F = 8;

        /// <summary>
        /// Функция подсчета CRC по аглоритму
        /// </summary>
        /// <param name="hexNumb">Строковое представление байтов input</param>
        /// <returns>Строковое представление байтов CRC output</returns>

        public string HexToCrcSum(string hexNumb)
        {
            string resStr = ""; // результат итерационной операции
            string result = ""; //  финишная переменная с ответом
            string curByte = ""; // текущий байт из входной строки 
            // The CRC register starts at 0xFFFF, held as 16 binary chars.
            string preByteBin = "1111111111111111"; //пред. результат

            // Takes two hex chars, one byte, per step, so the input must have even length. With an
            // odd length, Substring throws on the last byte.
            for (int i = 0; i < hexNumb.Length; i = i + 2)
            {
                curByte = hexNumb.Substring(i, 2);  //берём байтик!
                resStr = myMath.HexToBin(curByte);  //кидаем в бин!
                // HexToBin drops leading zeros, so 0F comes back as 1111. Padding it to 00001111
                // keeps the bit positions right for the following steps.
                resStr = AddAnyNull(8, resStr);             //дополняем нулями до 8 символов
                // binXor pads both sides to at least 16 chars, so the byte is XORed into the low 8
                // bits of the register.
                resStr = myMath.binXor(resStr, preByteBin); //обрабатываем XOR с пред резом
                //далее уже 8 раз преобразуем значение под которое поставили бит.
                for (int z = 0; z < 8; z++)
                {
                    //основываясь на последнем символе(битике) в строке.
                    if (resStr.Substring(resStr.Length - 1, 1) == "0")
                    {
                        // Dropping the last char is a right shift by one. The string gets shorter,
                        // and the lost high bit counts as zero when the next binXor pads it back.
                        resStr = resStr.Remove(resStr.Length - 1, 1);
                    }
                    else
                    {
                        // When the shifted-out bit was 1, the register is shifted and then XORed
                        // with 1010000000000001 (0xA001). This is the reflected polynomial of the
                        // Modbus CRC-16.
                        resStr = resStr.Remove(resStr.Length - 1, 1);
                        resStr = myMath.binXor(resStr, "1010000000000001");
                    }
                }
                // After zero-bit shifts the register can be shorter than 16 chars here. The next
                // binXor or the padding below restores place value.
                preByteBin = resStr;
            }
            // Padding to 16 bits restores the full register before it is turned into hex.
            preByteBin = AddAnyNull(16, preByteBin);
            // BinToHex gives lowercase hex without leading zeros. Padding to 4 chars and swapping
            // the two bytes puts the low byte first, the order in which the CRC sits in the frame.
            // For register 0x0A84 the steps are a84, then 0a84, then 84 + 0a, giving 840a. The
            // callers compare it with CompareTwhooHex, which ignores case.
            result = AddAnyNull(4, (myMath.BinToHex(preByteBin))).Substring(2, 2) + AddAnyNull(4, (myMath.BinToHex(preByteBin))).Substring(0, 2);
            return result;
        }

        /// <summary>
        /// Pads with zeros on the left up to the given length. A longer string comes back
        /// unchanged. It is used for both binary and hex text.
        /// </summary>
        private string AddAnyNull(byte lengtResultHex, string hexString)
        {
            int lenSubSymb = hexString.Length;
            for (int i = lenSubSymb; i < lengtResultHex; i = i + 1)
            {
                hexString = "0" + hexString;
            }
            return hexString;
        }

        /// <summary>
        /// Функция Разбора Узлов?
        /// </summary>
        /// <param name="hexNumb">строковое представление данных</param>
        /// <returns>пересылаемая на аппарат получателя структура пакета данных по MB</returns>
        public mbNAndLMBPack ExtractDataModbus(string hexNumb)
        {
            // Starts from the defaults, so every early exit or failed CRC check returns a pack
            // labelled incognito.
            mbNAndLMBPack mbPackTR = new mbNAndLMBPack(0);

            // Fewer than 10 hex chars (5 bytes) cannot hold even an exception reply, so the
            // default pack is returned.
            if (hexNumb.Length < 10) return mbPackTR;

            // Chars 0-1 are the slave address and chars 2-3 the function code, matched as text.
            // Every field below is read through HexToDec, which passes the text to
            // Convert.ToInt64. That call throws FormatException on any char that is not a hex
            // digit.
            switch (hexNumb.Substring(2, 2))
            {
                case "01":  //MS01SL10F
                    // The read-reply layout is tried first: address, code, byte count N in chars
                    // 4-5, N data bytes, then the CRC. That is 10 + 2N hex chars in all. With N =
                    // 02 the frame is 14 chars, and the CRC is checked over its first 10. The
                    // length test keeps Substring from running past the input.
                    if ((hexNumb.Length >= 6) &
                        (10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2);

                        // The CRC covers everything before the last four chars, which is 6 + 2N
                        // chars.
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6 + (System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 1;
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            mbPackTR.data = tmpStrClear.Substring(6, mbPackTR.cntByteData * 2);
                            mbPackTR.lengMBPack = tmpStrClear.Length;
                            mbPackTR.sourceCommandRes = "slave";
                            // 1 номер слейва
                            // 2 тип команды  
                            // 3 байтов данных
                            // 4 значения
                            // последние ктц 
                            break;
                        }
                    }
                    // If the reply check fails, the same text is tried as a fixed 8-byte request.
                    // The start address is in chars 4-7, the quantity in chars 8-11, and the CRC
                    // covers the first 12 chars. For 01 03 0000 0001 plus its CRC, the address is
                    // 0000 and cntByteData is 1 * 2 = 2.
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 12))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 1;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            mbPackTR.data = "";
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "master";
                            break;
                        }
                        // A 16-char frame with a wrong CRC keeps the incognito label from the
                        // constructor.
                        break;
                    }
                    // This is reached when the input is too short for the request layout and the
                    // reply check did not match. An example is 12 chars whose reply CRC fails.
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                // Function 02 goes through the same two checks as 01. Only the stored code
                // differs.
                case "02": //MS02SL10F
                    if ((hexNumb.Length >= 6) &
                        (10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2);

                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6 + (System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 2;
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            mbPackTR.data = tmpStrClear.Substring(6, mbPackTR.cntByteData * 2);
                            mbPackTR.lengMBPack = tmpStrClear.Length;
                            mbPackTR.sourceCommandRes = "slave";
                            // 1 номер слейва
                            // 2 тип команды  
                            // 3 байтов данных
                            // 4 значения
                            // последние ктц 
                            break;
                        }
                    }
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);
                        // Splitting the CRC into locals changes nothing: the received CRC is still
                        // compared with the one computed over the first 12 chars.
                        string tmpFirstCrc = tmpStrClear.Substring(tmpStrClear.Length - 4, 4);
                        string tmpSecCrc = HexToCrcSum(tmpStrClear.Substring(0, 12));
                        if (myMath.CompareTwhooHex(tmpFirstCrc, tmpSecCrc))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 2;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            mbPackTR.data = "";
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "master";
                            break;
                        }
                        break;
                    }
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                // Function 03 uses the same reply-then-request order as 01.
                case "03": //MS03SL10F
                    if ((hexNumb.Length >= 6) &
                        (10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2);

                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6 + (System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 3;
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            mbPackTR.data = tmpStrClear.Substring(6, mbPackTR.cntByteData * 2);
                            mbPackTR.lengMBPack = tmpStrClear.Length;
                            mbPackTR.sourceCommandRes = "slave";
                            // 1 номер слейва
                            // 2 тип команды  
                            // 3 байтов данных
                            // 4 значения
                            // последние ктц 
                            break;
                        }
                    }
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 12))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 3;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt32(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            mbPackTR.data = "";
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "master";
                            break;
                        }
                        break;
                    }
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                // Function 04 uses the same reply-then-request order as 01.
                case "04": //MS04SL10F
                    if ((hexNumb.Length >= 6) &
                        (10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2);

                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6 + (System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 4;
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            mbPackTR.data = tmpStrClear.Substring(6, mbPackTR.cntByteData * 2);
                            mbPackTR.lengMBPack = tmpStrClear.Length;
                            mbPackTR.sourceCommandRes = "slave";
                            // 1 номер слейва
                            // 2 тип команды  
                            // 3 байтов данных
                            // 4 значения
                            // последние ктц 
                            break;
                        }
                    }
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 12))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 4;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            mbPackTR.data = "";
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "master";
                            break;
                        }
                        break;
                    }
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                case "05": //MS05SL10F
                    // Functions 05 and 06 have one layout here: address in chars 4-7, the written
                    // value in chars 8-11, then the CRC. Under Modbus a device replies to these
                    // with an unchanged echo, so an echo reply is also labelled masterWrite.
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 12))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 5;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = 0;
                            mbPackTR.data = tmpStrClear.Substring(8, 4);
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "masterWrite";
                            break;
                        }
                        break;
                    }
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                case "06": //MS06SL10F
                    // Same layout and checks as 05. Only the stored code differs.
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);

                        string tmpBufferCRC1 = tmpStrClear.Substring(tmpStrClear.Length - 4, 4);
                        string tmpBufferCRC2 = this.HexToCrcSum(tmpStrClear.Substring(0, 12));
                        if (myMath.CompareTwhooHex(tmpBufferCRC1, tmpBufferCRC2))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 6;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = 0;
                            mbPackTR.data = tmpStrClear.Substring(8, 4);
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "masterWrite";
                            break;
                        }
                        break;
                    }
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                case "10":
                    // For 0x10 the long layout is the request: address in chars 4-7, quantity in
                    // chars 8-11, byte count N in chars 12-13, N data bytes, then the CRC, 18 + 2N
                    // chars in all. The short-circuit && stops Substring(12, 2) from running on
                    // inputs of 10 to 13 chars, which the check against 10 lets through.
                    if ((hexNumb.Length >= 14) &&
                        (18 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(12, 2)))) * 2 <= hexNumb.Length))
                    {
                        string tmpStrClear = hexNumb.Substring(0, 18 + (System.Convert.ToByte(myMath.HexToDec(hexNumb.Substring(12, 2)))) * 2);

                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 14 + (System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(12, 2)))) * 2))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            // Stored as 0x10, which is 16 and not 10.
                            mbPackTR.typeMBComandRes = 0x10;
                            mbPackTR.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(12, 2)));
                            mbPackTR.data = tmpStrClear.Substring(14, mbPackTR.cntByteData * 2);
                            mbPackTR.lengMBPack = tmpStrClear.Length;
                            mbPackTR.sourceCommandRes = "master10H";
                            break;
                        }
                    }
                    // Otherwise the text is read as an 8-byte reply that repeats the address and
                    // quantity. This branch keeps the quantity times two but does not set the
                    // address.
                    if (hexNumb.Length >= 16)
                    {
                        string tmpStrClear = hexNumb.Substring(0, 16);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 12))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = 0x10;
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = System.Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            mbPackTR.data = "";
                            mbPackTR.lengMBPack = 16;
                            mbPackTR.sourceCommandRes = "slave10H";
                            break;
                        }
                        break;
                    }
                    mbPackTR.sourceCommandRes = "incognito";
                    break;

                // Exception replies are 5 bytes: address, the code with its high bit set, the
                // exception code in chars 4-5, and the CRC in chars 6-9. Taking 10 chars cannot
                // overrun, because shorter input has already returned.
                case "81": //MS01SL81F
                case "82": //MS02SL82F
                case "83": //MS03SL83F
                case "84": //MS04SL84F
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(6, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            // The function code is stored as its hex value, 0x81 for "81", as with
                            // the other types.
                            mbPackTR.typeMBComandRes = System.Convert.ToByte(hexNumb.Substring(2, 2), 16);
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = 1;
                            mbPackTR.data = tmpStrClear.Substring(4, 2);
                            mbPackTR.lengMBPack = 10;
                            mbPackTR.sourceCommandRes = "slaveReadErr";
                        }
                        // On a CRC mismatch the pack stays at its defaults, labelled incognito.
                        break;
                    }
                // The write-side exception codes use the same layout. 90 is 0x10 with the high bit
                // set.
                case "85": //MS01SL85F
                case "86": //MS02SL86F
                case "90": //MS04SL90F
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(6, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6))))
                        {
                            mbPackTR.numberSlaveRes = System.Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            mbPackTR.typeMBComandRes = System.Convert.ToByte(hexNumb.Substring(2, 2), 16);
                            mbPackTR.adresMBCellRes = null;
                            mbPackTR.safeCommadRes = tmpStrClear;
                            mbPackTR.cntByteData = 1;
                            mbPackTR.data = tmpStrClear.Substring(4, 2);
                            mbPackTR.lengMBPack = 10;
                            mbPackTR.sourceCommandRes = "slaveWriteErr";
                        }
                        break;
                    }
                // Any other function code is only labelled incognito. Whatever the CRC check
                // gives, every other field keeps its default.
                default:
                    {
                        string tmpStrClear = hexNumb.Substring(0, 10);
                        if (myMath.CompareTwhooHex(tmpStrClear.Substring(6, 4), this.HexToCrcSum(tmpStrClear.Substring(0, 6))))
                        {
                            mbPackTR.sourceCommandRes = "incognito";
                        }
                        mbPackTR.sourceCommandRes = "incognito";
                        break;
                    }
            }
            // The pack is returned in every case. A match shows as a label other than incognito
            // and a nonzero lengMBPack.
            return mbPackTR;
        }
    }
}
