/*
 * Parses Modbus RTU frames held as strings of two-digit hex pairs and computes their CRC-16.
 * ExtractDataModbus reads the function code and works out the expected frame length from the
 * header. It cuts that many characters off the front of the input and recomputes the CRC with
 * HexToCrcSum over everything except the last four characters. If the result matches those four
 * characters, it fills an mbNAndLMBPack with slave number, function, register address, byte count,
 * data and frame length, and labels the direction it recognised. HexToCrcSum works on binary digit
 * strings through myMath and pads them with AddAnyNull. Only the front of the input is parsed, and
 * lengMBPack tells the caller how many characters the frame used.
 */
using System;
using System.Collections.Generic;

namespace FennoVik
{
    public class Modbus
    {
        /// <summary>
        /// An instance of the project's Math class, since System.Math is static and cannot be
        /// constructed; it provides the conversion and comparison helpers both methods call.
        /// </summary>
        Math myMath = new Math();
        /// <summary>
        /// 8 bytes are 16 hex characters, the fixed frame length that ExtractDataModbus checks for
        /// requests and single writes.
        /// </summary>
        private const int szBytesCmdMS123456SL10F = 8;//размер 1 пакета в байтах

        /// <summary>MODBUС comand MS-0123456-SL10 write</summary>
        /// <param name="hexNumb">Hex строка(2-значные)</param>
        /// <returns>Возвращает CRC16 в HEX виде - 4 символа(причем, первые 2 последние и на оборот)</returns>
        public string HexToCrcSum(string hexNumb)
        {
            string tmp = "";
            string rezult = "";
            string binTmp = "";
            // The register starts at sixteen ones (0xFFFF), the standard initial value of the
            // Modbus CRC-16.
            string resultbinBites = "1111111111111111";

            // Steps two characters, one byte, at a time. An empty string skips the loop and
            // converts the initial register. An odd length makes the last Substring throw
            // ArgumentOutOfRangeException.
            for (int i = 0; i < hexNumb.Length; i+=2)
            {
                tmp = hexNumb.Substring(i, 2);
                binTmp = myMath.HexToBin(tmp);
                // Left-pads the byte's binary form to 8 digits so a small byte keeps its full
                // width before it is XORed into the register.
                binTmp = AddAnyNull(8, binTmp);
                binTmp = myMath.binXor(binTmp, resultbinBites);

                // Eight shift steps per byte. Dropping the last digit is a right shift by one.
                // When the dropped bit was 1, the register is XORed with 1010000000000001
                // (0xA001), the bit-reversed Modbus polynomial.
                for (int j = 0; j < 8; j++)
                {
                    if (binTmp.Substring(binTmp.Length - 1, 1) == "0")
                        binTmp = binTmp.Remove(binTmp.Length - 1, 1);
                    else
                    {
                        binTmp = binTmp.Remove(binTmp.Length - 1, 1);
                        binTmp = myMath.binXor(binTmp, "1010000000000001");
                    }
                }

                // The shifted register carries over as the starting value for the next byte.
                resultbinBites = binTmp;
            }

            resultbinBites = AddAnyNull(16, resultbinBites);
            // The register is padded to 16 bits, then to 4 hex digits, and its two bytes are
            // swapped so the low byte comes first, as Modbus sends it; a register of AB12 returns
            // 12AB.
            rezult = AddAnyNull(4, myMath.BinToHex(resultbinBites)).Substring(2, 2) + AddAnyNull(4, myMath.BinToHex(resultbinBites)).Substring(0, 2);

            return rezult;

        }

        /// <summary>MODBUС comand MS-0123456-SL10 write</summary>
        /// <param name="lengtResultHex">сколько Hex сивмолов должно быть в строке (по умолчанию = 1)</param>
        /// <param name="hexString">Hex строка(2-значные)</param>
        /// <returns>Дополняет строку ведущими нулями</returns>
        private string AddAnyNull(byte lengtResultHex, string hexString)
        {
            char symbNull = '0';

            // Adds '0' on the left until the length is reached. A string already that long or
            // longer comes back unchanged, so nothing is ever cut; for example, "A3" with length 4
            // gives "00A3".
            for (int i = hexString.Length; i < lengtResultHex; i++)
                hexString = symbNull + hexString;

            return hexString;
        }

        /// <summary>Модуль определения типа ответа MOD-BUS МС-123456-SL10 </summary>
        /// <param name="hexNumb">HEX строка</param>
        /// <returns>Возвращает структуру mbNAndLMBPack</returns>
        public mbNAndLMBPack ExtractDataModbus(string hexNumb) //return mbNAndLogbokPack
        {
            // Returned as-is when the input is too short; its unset fields keep whatever
            // mbNAndLMBPack(0) gives them.
            mbNAndLMBPack resMBcmd = new mbNAndLMBPack(0);
            // 10 characters, five bytes, is the shortest frame handled: an exception reply.
            if (hexNumb.Length < 10) return resMBcmd; //не прочитали ничего, поэтому выходим

            string tmpStrClear;

            // The function code is the second byte. Cases match the text exactly, so "10" is
            // function 0x10 (16).
            switch (hexNumb.Substring(2, 2)) 
            {
                case "01":
                    // Reply form: address, function, byte count, data, CRC. With a byte count of
                    // 04 the frame is 10 + 8 = 18 characters and the CRC covers the first 14.
                    if ((hexNumb.Length >= 6) && (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        tmpStrClear = hexNumb.Substring(0, (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2));
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), HexToCrcSum(tmpStrClear.Substring(0, (6 + (Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 1;
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            // Data starts after the 6 header characters and takes two characters
                            // per counted byte.
                            resMBcmd.data = tmpStrClear.Substring(6, (resMBcmd.cntByteData * 2));
                            resMBcmd.lengMBPack = tmpStrClear.Length;
                            resMBcmd.sourceCommandRes = "slave";
                            // Leaving the switch here skips the "incognito" label below.
                            break;
                        }
                    }
                    // Request form: address, function, start register (4 chars), quantity (4
                    // chars), CRC, 16 characters in all. It is tried only after the reply form
                    // fails, so input that is a valid reply is never reported as a request.
                    if (hexNumb.Length >= 16)
                    {
                        tmpStrClear = hexNumb.Substring(0, 16);
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(12, 4), HexToCrcSum(tmpStrClear.Substring(0, 12)))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 1;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            // The quantity is doubled, so 000A gives 20.
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            resMBcmd.data = "";
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "master";
                            break;
                        }
                    }
                    // Neither form passed its CRC check, or the input was too short for both.
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                // The same two-step parse as function 01, differing only in typeMBComandRes being
                // 2.
                case "02":
                    if ((hexNumb.Length >= 6) && (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        tmpStrClear = hexNumb.Substring(0, (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2));
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), HexToCrcSum(tmpStrClear.Substring(0, (6 + (Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 2;
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            resMBcmd.data = tmpStrClear.Substring(6, (resMBcmd.cntByteData * 2));
                            resMBcmd.lengMBPack = tmpStrClear.Length;
                            resMBcmd.sourceCommandRes = "slave";
                            break;
                        }
                    }
                    if (hexNumb.Length >= 16)
                    {
                        tmpStrClear = hexNumb.Substring(0, 16);
                        // The received CRC and the recomputed CRC are held in locals, but the
                        // check is the same as in the other cases.
                        string tmpFirstCrc = tmpStrClear.Substring(12, 4);
                        string tmpSecCrc = HexToCrcSum(tmpStrClear.Substring(0, 12));
                        if ((myMath.CompareTwhooHex(tmpFirstCrc, tmpSecCrc)))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 2;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            resMBcmd.data = "";
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "master";
                            break;
                        }
                    }
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                case "03":
                    if ((hexNumb.Length >= 6) && (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))//ответ девайса как вполне реальной машины
                    {
                        tmpStrClear = hexNumb.Substring(0, (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2));//cortage
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), HexToCrcSum(tmpStrClear.Substring(0, (6 + (Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 3;
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            resMBcmd.data = tmpStrClear.Substring(6, (resMBcmd.cntByteData * 2));
                            resMBcmd.lengMBPack = tmpStrClear.Length;
                            resMBcmd.sourceCommandRes = "slave";
                            break;
                        }
                    }
                    if (hexNumb.Length >= 16)//ответ девайса как Request ведущего
                    {
                        tmpStrClear = hexNumb.Substring(0, 16);//cortage
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(12, 4), HexToCrcSum(tmpStrClear.Substring(0, 12)))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 3;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = (Convert.ToInt32(myMath.HexToDec(tmpStrClear.Substring(8, 4)))) * 2;
                            resMBcmd.data = "";
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "master";
                            break;
                        }
                    }
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                // The same two-step parse as function 01 with type 4.
                case "04":
                    if ((hexNumb.Length >= 6) && (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2 <= hexNumb.Length))
                    {
                        tmpStrClear = hexNumb.Substring(0, (10 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(4, 2)))) * 2));
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), HexToCrcSum(tmpStrClear.Substring(0, (6 + (Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(4, 2)))) * 2))))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 4;
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(4, 2)));
                            resMBcmd.data = tmpStrClear.Substring(6, (resMBcmd.cntByteData * 2));
                            resMBcmd.lengMBPack = tmpStrClear.Length;
                            resMBcmd.sourceCommandRes = "slave";
                            break;
                        }
                    }
                    if (hexNumb.Length >= 16)
                    {
                        tmpStrClear = hexNumb.Substring(0, 16);
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(12, 4), HexToCrcSum(tmpStrClear.Substring(0, 12)))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 4;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4))) * 2;
                            resMBcmd.data = "";
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "master";
                            break;
                        }
                    }
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                // Only the fixed 8-byte form is parsed: address, function, register address,
                // 4-character value, CRC. The value is returned as data and the byte count is 0.
                case "05":
                    if (hexNumb.Length >= 16)
                    {
                        tmpStrClear = hexNumb.Substring(0, 16);
                        if ((hexNumb.Length >= 16) && (myMath.CompareTwhooHex(tmpStrClear.Substring(12, 4), HexToCrcSum(tmpStrClear.Substring(0, 12)))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 5;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = 0;
                            resMBcmd.data = tmpStrClear.Substring(8, 4);
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "masterWrite";
                            break;
                        }
                    }
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                // Identical to function 05 except that typeMBComandRes is 6.
                case "06":
                    if (hexNumb.Length >= 16)
                    {
                        tmpStrClear = hexNumb.Substring(0, 16);
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(12, 4), HexToCrcSum(tmpStrClear.Substring(0, 12)))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 6;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = 0;
                            resMBcmd.data = tmpStrClear.Substring(8, 4);
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "masterWrite";
                            break;
                        }
                    }
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                case "10":

                    // Function 10H: the long form is tried first, the reverse of 01–04. It holds
                    // address, function, start (4), quantity (4), byte count at characters 12–13,
                    // data and CRC. A byte count of 04 gives 18 + 8 = 26 characters with the CRC
                    // over the first 22.
                    if ((hexNumb.Length >= 14) && (18 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(12, 2)))) * 2 <= hexNumb.Length))  //ответ девайса как вполне реальной машины
                    {
                        tmpStrClear = hexNumb.Substring(0, (18 + (Convert.ToByte(myMath.HexToDec(hexNumb.Substring(12, 2)))) * 2));
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(tmpStrClear.Length - 4, 4), HexToCrcSum(tmpStrClear.Substring(0, (14 + (Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(12, 2)))) * 2))))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 16;
                            resMBcmd.adresMBCellRes = tmpStrClear.Substring(4, 4);
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(12, 2)));
                            // Data starts after the 14 header characters, which include the byte
                            // count.
                            resMBcmd.data = tmpStrClear.Substring(14, (resMBcmd.cntByteData * 2));
                            resMBcmd.lengMBPack = tmpStrClear.Length;
                            resMBcmd.sourceCommandRes = "master10H";
                            break;
                        }
                    }
                    // The 16-character form (address, function, start, quantity, CRC) is labelled
                    // "slave10H". The address is left null, and cntByteData is the quantity
                    // doubled.
                    if (hexNumb.Length >= 16)//ответ девайса как Request ведущего
                    {
                       tmpStrClear = hexNumb.Substring(0, 16);
                        if ((myMath.CompareTwhooHex(tmpStrClear.Substring(12, 4), HexToCrcSum(tmpStrClear.Substring(0, 12)))))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = 16;
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = (Convert.ToInt16(myMath.HexToDec(tmpStrClear.Substring(8, 4)))) * 2;
                            resMBcmd.data = "";
                            resMBcmd.lengMBPack = 16;
                            resMBcmd.sourceCommandRes = "slave10H";
                            break;
                        }
                    }
                    resMBcmd.sourceCommandRes = "incognito";
                    break;

                default:
                    // Any other code is read as a 10-character exception reply: address, function,
                    // exception code and CRC, with the CRC over the first 6 characters. The length
                    // check at the top guarantees the Substring has enough characters.
                    tmpStrClear = hexNumb.Substring(0, 10);
                    if ((myMath.CompareTwhooHex(tmpStrClear.Substring(6, 4), HexToCrcSum(tmpStrClear.Substring(0, 6)))))
                    {
                        // 81–84 are exception replies to the read functions 01–04, and 85, 86 and
                        // 90 are replies to 05, 06 and 10. A valid CRC with any other code leaves
                        // sourceCommandRes as constructed.
                        if (((hexNumb.Substring(2, 2)) == "81") | ((hexNumb.Substring(2, 2)) == "82") | ((hexNumb.Substring(2, 2)) == "83") | ((hexNumb.Substring(2, 2)) == "84"))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            // The function code is stored as its hex value, 0x81 for "81".
                            resMBcmd.typeMBComandRes = Convert.ToByte(hexNumb.Substring(2, 2), 16);
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = 1;
                            // The one data byte is the exception code.
                            resMBcmd.data = tmpStrClear.Substring(4, 2);
                            resMBcmd.lengMBPack = 10;
                            resMBcmd.sourceCommandRes = "slaveReadErr";
                        }
                        else if (((hexNumb.Substring(2, 2)) == "85") | ((hexNumb.Substring(2, 2)) == "86") | ((hexNumb.Substring(2, 2)) == "90"))
                        {
                            resMBcmd.numberSlaveRes = Convert.ToByte(myMath.HexToDec(tmpStrClear.Substring(0, 2)));
                            resMBcmd.typeMBComandRes = Convert.ToByte(hexNumb.Substring(2, 2), 16);
                            resMBcmd.adresMBCellRes = null;
                            resMBcmd.safeCommadRes = tmpStrClear;
                            resMBcmd.cntByteData = 1;
                            resMBcmd.data = tmpStrClear.Substring(4, 2);
                            resMBcmd.lengMBPack = 10;
                            resMBcmd.sourceCommandRes = "slaveWriteErr";
                        }
                    }
                    else resMBcmd.sourceCommandRes = "incognito";
                    break;
            }
            // The caller can use lengMBPack to step past the parsed frame; no path here changes
            // hexNumb.
            return resMBcmd;
        }

    }
}
